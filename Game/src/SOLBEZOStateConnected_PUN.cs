using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;


/// <summary>
/// Connected state for Photon; a disconnect event from the remote side triggers a local disconnect
/// without echoing it back.
/// </summary>
public class SOLBEZOStateConnected_PUN
    : SOLBEZOStateConnected
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateConnected_PUN() { }






    protected void HandleOnEvent(EventData photonEvent)
    {
        // Event codes are cast to the game's enum; codes other than ManualDisconnect are ignored.
        PUNEventCode eventCode = (PUNEventCode)photonEvent.Code;

            switch(eventCode)
            { 
                case PUNEventCode.ManualDisconnect:
                SOLBEZO.ManualDisconnect(SOLBEZO.GetDeviceRole().Value, true);
                    break;

            }
    }






    /// <summary>
    /// Callback from any connection errors captured at the inheritance tree (SimpleConnectionController).
    /// </summary>
    public void OnDisconnect()
    {
        // A connection error here is treated as an unexpected drop, which starts the reconnect
        // flow.
        FailOut();
    }






    /// <summary>
    /// Event called when entering a state.
    /// </summary>
    public override void Enter()
    {
        base.Enter();


        GCNPUNManager.Singleton().onEvent += HandleOnEvent;

    }






    public override void Exit()
    {
        GCNPUNManager.Singleton().onEvent -= HandleOnEvent;

        base.Exit();
    }

    protected override void FailOut()
    {
        // Unlike the base classes, a failure here goes to unexpected disconnect, so a reconnect is
        // attempted.
        OnChangeState.Invoke(_manager.unexpectedDisconnectState);
    }





    /// <summary>
    /// Response to ManualDisconnect. 
    /// </summary>
    public override bool ManualDisconnect(bool requestedFromOtherDevice)
    {
        if (requestedFromOtherDevice == false)
        {
            // Send ManualDisconnect message to remote device
            GCNPUNManager.RaiseDisconnectEvent();
        }

        // Super-class functionality
        return base.ManualDisconnect(requestedFromOtherDevice);
    }
}
