/*
 * Byte-backed join modes, numbered from Default at 0 to RejoinOnly at 3.
 */
namespace Photon.Realtime
{
	public enum JoinMode : byte
	{
		Default,
		CreateIfNotExists,
		JoinOrRejoin,
		RejoinOnly
	}
}
