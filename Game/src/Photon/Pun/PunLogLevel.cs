/*
 * Three log levels, from ErrorsOnly to Full.
 */
namespace Photon.Pun
{
	public enum PunLogLevel
	{
		ErrorsOnly,
		Informational,
		Full
	}
}
