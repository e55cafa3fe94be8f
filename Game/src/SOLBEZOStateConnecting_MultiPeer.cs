using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Connecting state for peer-to-peer; it succeeds when the selected peer is reported as connected.
/// </summary>
public class SOLBEZOStateConnecting_MultiPeer
    : SOLBEZOStateConnecting
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateConnecting_MultiPeer() { }






    /// <summary>
    /// OnExit. 
    /// </summary>
    public override void Exit()
    {
        // Remove connected listener
        if (SOLBEZOMultiPeerManager.Singleton() != null)
        {
            // Removing a handler that was never added is harmless, so both are removed even if
            // Respond added only one.
            SOLBEZOMultiPeerManager.Singleton().OnPeerConnectedEvent -= HandlePeerConnected;

            SOLBEZOMultiPeerManager.Singleton().OnReceivedInvitationEvent -= HandleReceivedInvitationEvent;
        }

        base.Exit();
    }






    protected override void CacheTimeoutLengthFromConfigFile()
    {
        _timeoutLength = SOLBEZOConfig.Singleton().connectionTimeoutMultiPeer;
    }






    protected override void Connect(bool beServer)
    {
        base.Connect(beServer);

        // did we get a connected event before this state was active?
        if (SOLBEZOMultiPeerManager.Singleton().GetConnectedPeers().Contains(_manager.selectedDeviceOption.deviceID) == true)
        {
            HandlePeerConnected(_manager.selectedDeviceOption.deviceID);
        }
        else
        {
            SOLBEZOMultiPeerManager.Singleton().OnPeerConnectedEvent += HandlePeerConnected;

            SOLBEZOMultiPeerManager.Singleton().OnReceivedInvitationEvent += HandleReceivedInvitationEvent;
        }
    }






    protected override void Respond(bool beServer)
    {
        base.Respond(beServer);

        // did we get a connected event before this state was active?
        if (SOLBEZOMultiPeerManager.Singleton().GetConnectedPeers().Contains(_manager.selectedDeviceOption.deviceID) == true)
        {
            HandlePeerConnected(_manager.selectedDeviceOption.deviceID);
        }
        else
        {
            // Unlike Connect, the responding side does not listen for invitations.
            SOLBEZOMultiPeerManager.Singleton().OnPeerConnectedEvent += HandlePeerConnected;
        }
    }






    protected void HandlePeerConnected(string peerId)
    {
        if (peerId == _manager.selectedDeviceOption.deviceID)
        {
            // Advertising stops once the intended peer connects so no further invitations arrive.
            SOLBEZOMultiPeerManager.Singleton().StopAdvertising();
            ConnectionSucceeded();
        }
    }

    protected bool HandleReceivedInvitationEvent(string peerId)
    {
        if (peerId == _manager.selectedDeviceOption.deviceID)
        {
            return true;
        }
        return false;
    }






    /// <summary>
    /// Method that implementations of manager state classes should override in-order to add additional network layers
    /// based on the connection type.
    /// </summary>
    protected override List<SOLBEZONetworkLayer> SpawnNetworkLayers()
    {
        List<SOLBEZONetworkLayer> networkLayers = new List<SOLBEZONetworkLayer>();
        // One MultiPeer layer is created on every device; there is no master-only rule as with
        // PUN.
        networkLayers.Add(Object.Instantiate(SOLBEZOConfig.Singleton().multiPeerNetworkLayerPrefab));
        return networkLayers;
    }
}
