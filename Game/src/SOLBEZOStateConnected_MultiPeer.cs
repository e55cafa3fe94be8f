/// <summary>
/// Connected state for MultiPeer: while active it listens for the relay's manual-disconnect notice
/// and the manager's invitations, and both handlers act only on the selected device's ID. Handlers
/// are added after the base Enter and removed before the base Exit, and a local manual disconnect
/// notifies the peer before the base handling runs.
/// </summary>
public class SOLBEZOStateConnected_MultiPeer
    : SOLBEZOStateConnected
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateConnected_MultiPeer() { }






    /// <summary>
    /// OnEnter. 
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        // manual disconnect stuff
        SOLBEZOMultiPeerConnectionRelay.Singleton().OnManualDisconnect += HandleOtherDeviceManualDisconnect;

       SOLBEZOMultiPeerManager.Singleton().OnReceivedInvitationEvent += HandleReceivedInvitationEvent;
}






    /// <summary>
    /// OnExit. 
    /// </summary>
    public override void Exit()
    {
        // manual disconnect stuff
        if (SOLBEZOMultiPeerConnectionRelay.Singleton() != null)
        {
            // The null checks keep Exit working when the relay or manager is already gone at
            // teardown.
            SOLBEZOMultiPeerConnectionRelay.Singleton().OnManualDisconnect -= HandleOtherDeviceManualDisconnect;
        }

        // invitation request
        if (SOLBEZOMultiPeerManager.Singleton() != null)
        {
            SOLBEZOMultiPeerManager.Singleton().OnReceivedInvitationEvent -= HandleReceivedInvitationEvent;
        }

        base.Exit();
    }






    protected void HandleOtherDeviceManualDisconnect(string peerId)
    {
        if (peerId == _manager.selectedDeviceOption.deviceID)
        {
            // Passes true as the second argument; ManualDisconnect here only sends a notice to the
            // peer when its flag is false.
            SOLBEZO.ManualDisconnect(SOLBEZO.GetDeviceRole().Value, true);
        }
    }

    /// <summary>
    /// Returns true only when the invitation comes from the selected device.
    /// </summary>
    protected bool HandleReceivedInvitationEvent(string peerId)
    {
        if (peerId == _manager.selectedDeviceOption.deviceID)
        {
            return true;
        }
        return false;
    }






    /// <summary>
    /// Response to ManualDisconnect. 
    /// </summary>
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
        if (requestedfromOtherDevice == false)
        {
            SOLBEZOMultiPeerConnectionRelay.Singleton().SendManualDisconnect(_manager.selectedDeviceOption.deviceID);
        }

        // Super-class functionality
        return base.ManualDisconnect(requestedfromOtherDevice);
    }
}
