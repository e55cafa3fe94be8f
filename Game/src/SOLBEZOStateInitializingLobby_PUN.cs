/*
 * Creates a Photon room for hosting. The state connects to the master server, then creates a room
 * under a generated code, and on success records the code and switches to the in-lobby state. Each
 * phase subscribes to its own set of manager events and unsubscribes when that phase ends, and
 * Exit drops both sets along with the pending code. A code that is already taken causes another
 * attempt with a fresh code; any other failure or disconnect goes to the deactivating state.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class SOLBEZOStateInitializingLobby_PUN : SOLBEZOStateInitializingLobby
{
	protected GCNPUNManager _punManager;
	protected string _pendingRoomCode;
	public SOLBEZOStateInitializingLobby_PUN() : base()
	{
	}

	public override void Enter()
	{
		base.Enter();
		this._punManager = GCNPUNManager.Singleton();
		this.AttemptToConnectToPhoton();
	}

	public override void Exit()
	{
		this.UnsubscribeToConnectToPhotonEvents();
		this.UnsubscribeToCreateRoomEvents();
		this._pendingRoomCode = null;
		base.Exit();
	}

	protected void AttemptToConnectToPhoton()
	{
		this.SubscribeToConnectToPhotonEvents();
		// A refused connect call fails at once; otherwise the result arrives through the
		// subscribed events.
		if (!this._punManager.ConnectToMasterServer(EPUNRegion.Unknown))
		{
			SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, DisconnectCause.OperationNotAllowedInCurrentState);
			FailOut();
		}
	}

	protected void AttemptToGenerateRoom(string forcedRoomCode = null)
	{
		this.SubscribeToCreateRoomEvents();
		if (forcedRoomCode == null)
		{
			// The code is built from the connected cloud region, which is why it is chosen only
			// after reaching the master server.
			this._pendingRoomCode = GenerateRoomCode(PUNRoomCodeHelper.GetRegion(PhotonNetwork.CloudRegion));
		}
		else
		{
			this._pendingRoomCode = forcedRoomCode;
		}
		if (!this._punManager.CreateRoomWithCode(this._pendingRoomCode))
		{
			SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, DisconnectCause.OperationNotAllowedInCurrentState);
			FailOut();
		}
	}

	protected string GenerateRoomCode(EPUNRegion serverRegion)
	{
		return PUNRoomCodeHelper.GenerateRoomCode(serverRegion, 5);
	}

	protected void HandleConnectedToMaster()
	{
		// The connect events are dropped before the room-creation events are added, because the
		// master-disconnect handler belongs to both sets and would otherwise be attached twice.
		this.UnsubscribeToConnectToPhotonEvents();
		AttemptToGenerateRoom();
	}

	protected void HandleDisconnectedFromNameServer(DisconnectCause disconnectCause)
	{
		this.UnsubscribeToConnectToPhotonEvents();
		FailOut();
	}

	protected void HandleDisconnectedFromMasterServer(DisconnectCause disconnectCause)
	{
		this.UnsubscribeToConnectToPhotonEvents();
		this.UnsubscribeToCreateRoomEvents();
		FailOut();
	}

	protected void HandleDisconnectedFromGameServer(DisconnectCause disconnectCause)
	{
		this.UnsubscribeToConnectToPhotonEvents();
		this.UnsubscribeToCreateRoomEvents();
		FailOut();
	}

	protected void HandleCreateRoomFailed(short returnCode, string message)
	{
		this.UnsubscribeToCreateRoomEvents();
		// Only a code collision retries; AttemptToGenerateRoom then resubscribes and picks a new
		// code, since none is forced.
		if (returnCode == ErrorCode.GameIdAlreadyExists)
		{
			Debug.LogError("Room code " + this._pendingRoomCode + " is already in use!");
			AttemptToGenerateRoom();
		}
		else
		{
			FailOut();
		}
	}

	protected void HandleCreateRoomSucceeded()
	{
		this.UnsubscribeToCreateRoomEvents();
		AnalyticsManager.Singleton().RoomCodeGenerated(_pendingRoomCode, PhotonNetwork.CloudRegion);
		OnSetRoomCode.Invoke(_pendingRoomCode);
		OnChangeState.Invoke(_manager.inLobbyState);
		// OnLobbyCreated reads the room code and connection type from the manager rather than from
		// the pending field.
		OnLobbyCreated(_manager.roomCode, _manager.connectionType);
	}

	protected void SubscribeToConnectToPhotonEvents()
	{
		this._punManager.onDisconnectedFromNameServer += this.HandleDisconnectedFromNameServer;
		this._punManager.onDisconnectedFromMasterServer += this.HandleDisconnectedFromMasterServer;
		this._punManager.onConnectedToMaster += this.HandleConnectedToMaster;
	}

	protected void UnsubscribeToConnectToPhotonEvents()
	{
		this._punManager.onDisconnectedFromNameServer -= this.HandleDisconnectedFromNameServer;
		this._punManager.onDisconnectedFromMasterServer -= this.HandleDisconnectedFromMasterServer;
		this._punManager.onConnectedToMaster -= this.HandleConnectedToMaster;
	}

	protected void SubscribeToCreateRoomEvents()
	{
		this._punManager.onDisconnectedFromMasterServer += this.HandleDisconnectedFromMasterServer;
		this._punManager.onDisconnectedFromGameServer += this.HandleDisconnectedFromGameServer;
		this._punManager.onCreatedRoom += this.HandleCreateRoomSucceeded;
		this._punManager.onCreateRoomFailed += this.HandleCreateRoomFailed;
	}

	protected void UnsubscribeToCreateRoomEvents()
	{
		this._punManager.onDisconnectedFromMasterServer -= this.HandleDisconnectedFromMasterServer;
		this._punManager.onDisconnectedFromGameServer -= this.HandleDisconnectedFromGameServer;
		this._punManager.onCreatedRoom -= this.HandleCreateRoomSucceeded;
		this._punManager.onCreateRoomFailed -= this.HandleCreateRoomFailed;
	}

	/// <summary>
	/// Every failure in this state goes straight to deactivating, skipping the base class handling.
	/// </summary>
	protected override void FailOut()
	{
		OnChangeState.Invoke(_manager.deactivatingState);
	}
}
