/*
 * Per-view serialization hook that reads or writes state through a PhotonStream.
 */
namespace Photon.Pun
{
	public interface IPunObservable
	{
		void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
	}
}
