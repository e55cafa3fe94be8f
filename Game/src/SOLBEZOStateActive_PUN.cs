using UnityEngine;




/// <summary>
/// Active state for Photon, where lobby requests change state straight away.
/// </summary>
public class SOLBEZOStateActive_PUN
    : SOLBEZOStateActive
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateActive_PUN() { }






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
        // Transition to the initiatingLobby state -- requires no extra logic
        OnChangeState.Invoke(_manager.initializingLobbyState);

        return true;
    }

    /// <summary>
    /// Response to JoinGameLobby. 
    /// </summary>
    public override bool JoinGameLobby(string roomCode)
    {
        // Stored before the change because the lobby state reads the room code on entry.
        OnSetRoomCode.Invoke(roomCode);

        // Transition to the connectingToLobby state -- uses roomCode
        OnChangeState.Invoke(_manager.connectingToLobbyState);

        return true;
    }
}
