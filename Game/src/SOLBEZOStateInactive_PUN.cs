/*
 * Idle PUN state: a lobby request stores the room code if there is one, queues the create or join
 * state and then activates. A manual disconnect clears the shared manager values and the device
 * role without leaving this state.
 */
using UnityEngine;




public class SOLBEZOStateInactive_PUN
    : SOLBEZOStateInactive
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateInactive_PUN() { }






    /// <summary>
    /// Response to StartMatchmaking. 
    /// </summary>
    public override bool StartMatchmaking()
    {
        return true;
    }






    public override bool CreateGameLobby()
    {
        // The next state is queued before Activate so that it is already set when Activate runs.
        OnSetQueuedState.Invoke(_manager.initializingLobbyState);

        Activate();

        return true;
    }

    public override bool JoinGameLobby(string roomCode)
    {
        OnSetRoomCode.Invoke(roomCode);

        OnSetQueuedState.Invoke(_manager.connectingToLobbyState);

        Activate();

        return true;
    }







    /// <summary>
    /// Response to ManualDisconnect. 
    /// </summary>
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
        DoManualDisconnectInternal();

        return true;
    }

    protected override void DoManualDisconnectInternal()
    {
        // Super-class functionality
        ClearSharedManagerVariables();

        OnSetDeviceRole.Invoke(null);

        OnNeedDisconnectCleanup(_manager);
    }
}
