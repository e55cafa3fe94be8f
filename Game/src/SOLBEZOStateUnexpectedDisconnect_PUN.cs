/*
 * Handles an unexpected Photon drop. It tears down the network layer and the local player's
 * networked objects, shows the room code in the connection popup and marks the session as
 * reconnecting. It then re-enters the lobby state if still in the room, or otherwise rejoins by
 * room code.
 */
using Photon.Pun;

public class SOLBEZOStateUnexpectedDisconnect_PUN : SOLBEZOStateUnexpectedDisconnect
{
	public SOLBEZOStateUnexpectedDisconnect_PUN() : base()
	{
	}

	protected override void StartReconnecting()
	{
		SOLBEZONetworkLayer.DestroyNetworkLayer();
		if (PhotonNetwork.IsConnected)
		{
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.LocalPlayer);
		}
		if (GCNPUNManager.Singleton().ConnectionPopup != null)
		{
			GCNPUNManager.Singleton().ConnectionPopup.AnimateToConnectingToServicesState();
			GCNPUNManager.Singleton().ConnectionPopup.SetCodeDisplayText(_manager.roomCode);
		}
		OnSetReconnecting.Invoke(true);
		if (PhotonNetwork.InRoom)
		{
			OnChangeState.Invoke(_manager.inLobbyState);
		}
		else
		{
			SOLBEZO.JoinGameLobby(SOLBEZOConnectionType.PUN, _manager.roomCode);
		}
	}

	public override bool JoinGameLobby(string roomCode)
	{
		// A join request here queues the lobby-connecting state and deactivates first, and it
		// always reports success.
		OnSetQueuedState.Invoke(_manager.connectingToLobbyState);
		OnChangeState.Invoke(_manager.deactivatingState);
		return true;
	}
}
