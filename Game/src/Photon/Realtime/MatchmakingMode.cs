/*
 * Byte-backed matchmaking modes: FillRoom, SerialMatching or RandomMatching.
 */
namespace Photon.Realtime
{
	public enum MatchmakingMode : byte
	{
		FillRoom,
		SerialMatching,
		RandomMatching
	}
}
