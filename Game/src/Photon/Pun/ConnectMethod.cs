/*
 * Which connect method has been called, with NotCalled as the zero default.
 */
namespace Photon.Pun
{
	public enum ConnectMethod
	{
		NotCalled,
		ConnectToMaster,
		ConnectToRegion,
		ConnectToBest
	}
}
