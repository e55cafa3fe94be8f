/*
 * Joins a Photon room by its code. Enter caches the PUN manager, shows the rejoining popup and
 * connects to the master server in the region taken from the room code. Once connected, the
 * connection handlers are swapped for room-join handlers. A successful join moves to the in-lobby
 * state, while any refusal, disconnect or join failure falls back to deactivating. Each handler
 * unsubscribes before acting, so a repeated event cannot cause a second transition.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;


/// <summary>
/// State to attempt to join a true gamelobby.
/// </summary>
public class SOLBEZOStateConnectingToLobby_PUN
    : SOLBEZOStateConnectingToLobby
{
    /// <summary>
    /// Set on each Enter, and every subscribe and unsubscribe method uses it, so it must be
    /// assigned before AttemptToConnectToPhoton runs.
    /// </summary>
    protected GCNPUNManager _punManager;






    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateConnectingToLobby_PUN() { }

    public override void Enter()
    {
        base.Enter();

        _punManager = GCNPUNManager.Singleton();

        // Set the connection popup to reflect attempting to rejoin the room
        if (_punManager.ConnectionPopup != null)
        {
            _punManager.ConnectionPopup.AnimateToRejoiningRoomState();
        }

        AttemptToConnectToPhoton();
    }

    public override void Exit()
    {
        // Both groups are removed because Exit can come at either stage; removing a handler that
        // was never added does nothing for C# events.
        UnsubscribeToConnectToPhotonEvents();
        UnsubscribeToJoinRoomEvents();
        
        base.Exit();
    }






    protected EPUNRegion DetermineServerRegionFromCode(string roomCode)
    {
        return PUNRoomCodeHelper.ExtractRegion(roomCode);
    }

    protected void AttemptToConnectToPhoton()
    {
        // Handlers are added before the request so that an event raised during
        // ConnectToMasterServer is not missed.
        SubscribeToConnectToPhotonEvents();

        // _manager.roomCode must already be set, as JoinGameLobby does before queuing this state;
        // a refused request is reported as OperationNotAllowedInCurrentState and fails out at
        // once.
        if(!_punManager.ConnectToMasterServer(DetermineServerRegionFromCode(_manager.roomCode)))
        {
            SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, DisconnectCause.OperationNotAllowedInCurrentState);
            FailOut();
        }
    }

    protected void AttemptToJoinRoom(string roomCode)
    {
        SubscribeToJoinRoomEvents();

        // A fresh join needs the room to already exist; when reconnecting, join-or-create is used
        // so the room can come back under the same code.
        if(!_manager.reconnecting)
        {
            if(!_punManager.JoinRoomWithCode(roomCode))
            {
                SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, DisconnectCause.OperationNotAllowedInCurrentState);
                FailOut();
            }
        }
        else
        {
            if(!_punManager.JoinOrCreateRoomWithCode(roomCode)) // method to retry an operation silently
            {
                SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, DisconnectCause.OperationNotAllowedInCurrentState);
                FailOut();
            }
        }
    }






    /// <summary>
    /// Only the connection group is dropped here; SubscribeToJoinRoomEvents in the next call adds
    /// the master-disconnect handler again.
    /// </summary>
    protected void HandleConnectedToMaster()
    {
        // Do this to avoid multiple transitions to connectingToLobby state
        UnsubscribeToConnectToPhotonEvents();

        AttemptToJoinRoom(_manager.roomCode);
    }

    protected void HandleDisconnectedFromNameServer(DisconnectCause disconnectCause)
    {
        // Do this to avoid multiple transitions to connectingToLobby state
        UnsubscribeToConnectToPhotonEvents();

        FailOut();
    }

    protected void HandleDisconnectedFromMasterServer(DisconnectCause disconnectCause)
    {
        // Do this to avoid multiple transitions to connectingToLobby state
        UnsubscribeToConnectToPhotonEvents();
        // This handler belongs to both groups, so both groups are cleared before failing out.
        UnsubscribeToJoinRoomEvents();

        FailOut();
    }

    protected void HandleDisconnectedFromGameServer(DisconnectCause disconnectCause)
    {
        // Do this to avoid multiple transitions to connectingToLobby state
        UnsubscribeToConnectToPhotonEvents();
        UnsubscribeToJoinRoomEvents();

        FailOut();
    }






    protected void HandleJoinRoomFailed(short returnCode, string message)
    {
        // Room must be full, do this to avoid multiple transitions to connectingToLobby state
        if(returnCode == ErrorCode.GameFull && _punManager.ConnectionPopup != null)
        {
            _punManager.ConnectionPopup.AnimateToRoomFullState();
        }

        UnsubscribeToJoinRoomEvents();

        FailOut();
    }

    protected void HandleJoinRoomSucceeded()
    {
        // Do this to avoid multiple transitions to inlobby state
        UnsubscribeToJoinRoomEvents();

        // The state change is requested before OnLobbyJoined is raised with the room code and
        // connection type.
        OnChangeState.Invoke(_manager.inLobbyState);

        OnLobbyJoined(_manager.roomCode, _manager.connectionType);
    }

    protected void SubscribeToConnectToPhotonEvents()
    {
        _punManager.onDisconnectedFromNameServer += HandleDisconnectedFromNameServer;
        _punManager.onDisconnectedFromMasterServer += HandleDisconnectedFromMasterServer;
        _punManager.onConnectedToMaster += HandleConnectedToMaster;
    }

    protected void UnsubscribeToConnectToPhotonEvents()
    {
        _punManager.onDisconnectedFromNameServer -= HandleDisconnectedFromNameServer;
        _punManager.onDisconnectedFromMasterServer -= HandleDisconnectedFromMasterServer;
        _punManager.onConnectedToMaster -= HandleConnectedToMaster;
    }

    protected void SubscribeToJoinRoomEvents()
    {
        _punManager.onDisconnectedFromMasterServer += HandleDisconnectedFromMasterServer;
        _punManager.onDisconnectedFromGameServer += HandleDisconnectedFromGameServer;
        _punManager.onJoinedRoom += HandleJoinRoomSucceeded;
        _punManager.onJoinRoomFailed += HandleJoinRoomFailed;
    }

    protected void UnsubscribeToJoinRoomEvents()
    {
        _punManager.onDisconnectedFromMasterServer -= HandleDisconnectedFromMasterServer;
        _punManager.onDisconnectedFromGameServer -= HandleDisconnectedFromGameServer;
        _punManager.onJoinedRoom -= HandleJoinRoomSucceeded;
        _punManager.onJoinRoomFailed -= HandleJoinRoomFailed;
    }






    protected override void FailOut()
    {
        // Every failure path in this state ends here and moves to the deactivating state.
        OnChangeState.Invoke(_manager.deactivatingState);
    }
}
