/*
 * Callback that receives each incoming EventData through OnEvent.
 */
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
	public interface IOnEventCallback
	{
		void OnEvent(EventData photonEvent);
	}
}
