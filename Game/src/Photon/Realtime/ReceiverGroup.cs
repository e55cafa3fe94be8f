/*
 * Byte-backed receiver groups: Others, All or MasterClient.
 */
namespace Photon.Realtime
{
	public enum ReceiverGroup : byte
	{
		Others,
		All,
		MasterClient
	}
}
