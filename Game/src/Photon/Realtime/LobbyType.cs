/*
 * Byte-backed lobby types. Value 1 is skipped, so SqlLobby is 2.
 */
namespace Photon.Realtime
{
	public enum LobbyType : byte
	{
		Default,
		SqlLobby = 2,
		AsyncRandomLobby = 3
	}
}
