using UnityEngine;

public class SOLBEZOStateDeactivating_PUN
    : SOLBEZOStateDeactivating
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateDeactivating_PUN() { }






    /// <summary>
    /// The device role is cleared before leaving Photon so a later session does not reuse the old
    /// role.
    /// </summary>
    protected override void PreDestructionCleanup()
    {
        base.PreDestructionCleanup();

        Debug.Log("[SOLBEZODeactivating|PUN] Disconnecting from server!");

        // Reset the device role
        OnSetDeviceRole.Invoke(null);

        // Disconnect from Photon
        GCNPUNManager.Singleton().Disconnect();
    }






    /// <summary>
    /// Lobby requests made during deactivation are queued to run once teardown finishes.
    /// </summary>
    public override bool StartMatchmaking()
    {
        return true;
    }






    /// <summary>
    /// Response to CreateGameLobby. 
    /// </summary>
    public override bool CreateGameLobby()
    {
        OnSetQueuedState.Invoke(_manager.initializingLobbyState);

        return true;
    }

    /// <summary>
    /// Response to JoinGameLobby. 
    /// </summary>
    public override bool JoinGameLobby(string roomCode)
    {
        OnSetRoomCode.Invoke(roomCode);

        OnSetQueuedState.Invoke(_manager.connectingToLobbyState);

        return true;
    }
}
