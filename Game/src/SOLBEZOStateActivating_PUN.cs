using UnityEngine;




/// <summary>
/// Activation for Photon; lobby requests made during activation are queued until it finishes.
/// </summary>
public class SOLBEZOStateActivating_PUN
    : SOLBEZOStateActivating
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateActivating_PUN() { }






    protected override bool NeededNetworkTypeEnabled()
    {
        // Only checks that some internet route exists; it does not check that Photon itself can be
        // reached.
        return !(UnityEngine.Application.internetReachability == NetworkReachability.NotReachable);
    }






    /// <summary>
    /// Response to StartMatchmaking. 
    /// </summary>
    public override bool StartMatchmaking()
    {
        return true; // signal that we are able to do something about this
    }

    /// <summary>
    /// Response to CreateGameLobby. 
    /// </summary>
    public override bool CreateGameLobby()
    {
        // Queue the initiatingLobby state for the transition out of activation
        OnSetQueuedState.Invoke(_manager.initializingLobbyState);

        return true;
    }

    /// <summary>
    /// Response to JoinGameLobby. 
    /// </summary>
    public override bool JoinGameLobby(string roomCode)
    {
        // The room code must be stored before the queued state runs, because that state reads it
        // on entry.
        OnSetRoomCode.Invoke(roomCode);

        // Queue the connectingToLobby state for the transition out of activation
        OnSetQueuedState.Invoke(_manager.connectingToLobbyState);

        return true;
    }
}
