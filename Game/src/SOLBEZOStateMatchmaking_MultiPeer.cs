/*
 * Matchmaking over MultiPeer. Enter subscribes to peer found, lost and invitation events, starts
 * the multipeer service with the configured service type and reconnect flag, and refreshes the
 * device list before the base Enter. Peer changes and pending removals all refresh the list, which
 * is built from the manager's discovered peers. Exit, Deactivate, FailOut and StopMatchmaking
 * unsubscribe, and all but Exit also stop the service when it is active. An incoming invitation is
 * turned into a connection.
 */
using System.Collections.Generic;



public class SOLBEZOStateMatchmaking_MultiPeer
    : SOLBEZOStateMatchmaking
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateMatchmaking_MultiPeer() { }






    /// <summary>
    /// OnEnter. 
    /// </summary>
    public override void Enter()
    {
        // Subscribed before StartMultiPeer so that peers found right after the start are not
        // missed.
        SOLBEZOMultiPeerManager.Singleton().OnPeerFound += HandlePeerFound;
        SOLBEZOMultiPeerManager.Singleton().OnPeerLost += HandlePeerLost;

        SOLBEZOMultiPeerManager.Singleton().OnReceivedInvitationEvent += HandleReceivedInvitationEvent;

        // Start MultiPeer service
        SOLBEZOMultiPeerManager.Singleton().StartMultiPeer(SOLBEZOConfig.Singleton().multiPeerMatchmakingServiceType, _manager.reconnecting);

        // One refresh up front picks up peers the manager already knows before any found event
        // arrives.
        HandleDeviceOptionsChanged();

        base.Enter();
    }

    /// <summary>
    /// OnExit. 
    /// </summary>
    public override void Exit()
    {
        UnsubscribeFromEvents();

        base.Exit();
    }

    /// <summary>
    /// Deactivate state. 
    /// </summary>
    public override bool Deactivate()
    {
        UnsubscribeFromEvents();

        StopMultiPeer();

        return base.Deactivate();
    }

    protected override void FailOut()
    {
        UnsubscribeFromEvents();

        StopMultiPeer();

        base.FailOut();
    }

    /// <summary>
    /// Response to StopMatchmaking. 
    /// </summary>
    public override bool StopMatchmaking()
    {
        UnsubscribeFromEvents();

        StopMultiPeer();

        return base.StopMatchmaking();
    }

    /// <summary>
    /// Response to AppSuspended. 
    /// </summary>
    public override void AppSuspended()
    {
        base.AppSuspended();

        // Suspending the app during matchmaking is treated as a failure, which also stops the
        // service.
        FailOut();
    }

    protected void StopMultiPeer()
    {
        // Stopping is skipped when the manager is gone or already inactive, so repeated calls do
        // nothing.
        if (SOLBEZOMultiPeerManager.Singleton() != null && SOLBEZOMultiPeerManager.Singleton().multiPeerActive == true)
        {
            SOLBEZOMultiPeerManager.Singleton().StopMultiPeer();
        }
    }

    protected void UnsubscribeFromEvents()
    {
        if(SOLBEZOMultiPeerManager.Singleton() != null)
        {
            SOLBEZOMultiPeerManager.Singleton().OnPeerFound -= HandlePeerFound;
            SOLBEZOMultiPeerManager.Singleton().OnPeerLost -= HandlePeerLost;

            SOLBEZOMultiPeerManager.Singleton().OnReceivedInvitationEvent -= HandleReceivedInvitationEvent;
        }
    }






    protected override List<SOLBEZODiscoveredDeviceOption> GetAvailableDeviceOptions()
    {
        // A new list is returned on each call; its items are the manager's own option objects.
        List<SOLBEZODiscoveredDeviceOption> tmpRetVal = new List<SOLBEZODiscoveredDeviceOption>();
        tmpRetVal.AddRange(SOLBEZOMultiPeerManager.Singleton().GetDiscoveredPeers());
        return tmpRetVal;
    }

    protected void HandlePeerFound(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        HandleDeviceOptionsChanged();
    }

    protected void HandlePeerLost(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        HandleDeviceOptionsChanged();
    }

    protected override void SetDevicePendingRemoval(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        base.SetDevicePendingRemoval(deviceOption);

        HandleDeviceOptionsChanged();
    }

    /// <summary>
    /// Left empty because the list is refreshed by events rather than on each frame.
    /// </summary>
    protected override void UpdateMatchmakingInternal(float deltaTime)
    {

    }

    protected override bool ConnectionTypeTriesToAutoReconnect()
    {
        return true;
    }
    






    public override bool ConnectTo(SOLBEZODiscoveredDeviceOption deviceOption, bool beServer, bool remoteConnectionRequest)
    {
        // Only attempt to connect to the device if initiated from this device, not if an invitation coming from the remote device
        if(remoteConnectionRequest == false)
        {
            SOLBEZOMultiPeerManager.Singleton().ConnectTo(deviceOption);
        }

        // Super-class functionality
        return base.ConnectTo(deviceOption, beServer, remoteConnectionRequest);
    }

    protected bool HandleReceivedInvitationEvent(string peerId)
    {
        SOLBEZODiscoveredDeviceOption option = null;


        // Did we already discover this device?
        for(int i = 0; i < _discoveredDeviceOptions.Count; i++)
        {
            if(_discoveredDeviceOptions[i].deviceID == peerId)
            {
                option = _discoveredDeviceOptions[i];
                break;
            }
        }

        // If we have not discovered it yet, it is 'Mystery Device'
        if(option == null)
        {
            // An unknown sender gets a placeholder option with the MultiPeer type, an unknown
            // product, -1 for the numeric field and no broadcast command.
            option = new SOLBEZODiscoveredDeviceOption(peerId, "Mystery Device", string.Empty, -1, SOLBEZOConnectionType.MultiPeer,
                                                    SOLBEZOProductType.Unknown, SOLBEZOWifiBroadcastCmd.None, string.Empty, false);
        }

        SOLBEZO.ConnectTo(option, false, true);

        // Returns true every time, so each invitation is accepted whether or not the sender was
        // discovered.
        return true;
    }
}
