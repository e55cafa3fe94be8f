/*
 * Three authentication modes, with Auth as the zero default.
 */
namespace Photon.Realtime
{
	public enum AuthModeOption
	{
		Auth,
		AuthOnce,
		AuthOnceWss
	}
}
