/*
 * Internal join kinds, visible only inside this assembly: create, join, join random,
 * join-or-create.
 */
namespace Photon.Realtime
{
	internal enum JoinType
	{
		CreateRoom,
		JoinRoom,
		JoinRandomRoom,
		JoinOrCreateRoom
	}
}
