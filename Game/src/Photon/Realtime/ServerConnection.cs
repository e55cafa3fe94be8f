/*
 * Three server kinds a connection can target: master, game or name server.
 */
namespace Photon.Realtime
{
	public enum ServerConnection
	{
		MasterServer,
		GameServer,
		NameServer
	}
}
