/*
 * Popup state shown while reconnecting to a previously discovered device. Enter spawns the popup
 * that matches the device option's connection type, then listens for manual device picks,
 * connection requests and reachability changes. Exit removes all three listeners, while Disable
 * and Enable toggle only the device-pick listener. Closing the popup abandons reconnection: it
 * resets the current mode's reconnect data, stops matchmaking and returns to the connection state.
 */
using UnityEngine;

public class ScreenFlowStateReconnecting : ScreenFlowStatePopup {

    protected UIReconnectingPopup _reconnectingPopup;
    protected SOLBEZODiscoveredDeviceOption _deviceOption;

    public ScreenFlowStateReconnecting( SOLBEZODiscoveredDeviceOption deviceOption ) {
        _deviceOption = deviceOption;
    }

    public override void Enter() {
        screenFlowStateMachine.BailActiveTransition();
        if ( _deviceOption.connectionType == SOLBEZOConnectionType.Cast ) {
            _managedScreen = _managedPopup = _reconnectingPopup = UIManager.Doubleton( _displayType ).SpawnScreen<UIReconnectingPopupChromecast>();
        }
        else if ( _deviceOption.connectionType == SOLBEZOConnectionType.MultiPeer ) {
            _managedScreen = _managedPopup = _reconnectingPopup = UIManager.Doubleton( _displayType ).SpawnScreen<UIReconnectingPopupWifiBluetooth>();
        }
        else if ( _deviceOption.connectionType == SOLBEZOConnectionType.Airplay ) {
            _managedScreen = _managedPopup = _reconnectingPopup = UIManager.Doubleton( _displayType ).SpawnScreen<UIReconnectingPopupAirplay>();
        }
        else if ( _deviceOption.connectionType == SOLBEZOConnectionType.PUN ) {
            _managedScreen = _managedPopup = _reconnectingPopup = UIManager.Doubleton( _displayType ).SpawnScreen<UIReconnectingPopupPUN>();
        }
        else {
            Debug.LogError( _deviceOption.connectionType.ToString() + " is not supported in reconnect flow yet." );
        }
        base.Enter();
        _reconnectingPopup.OnDeviceManuallySelected += HandleDeviceButtonSelected;
        SOLBEZO.OnConnectionRequested += HandleConnectionRequest;
        _reconnectingPopup.ShowDevices();
        // Reachability is checked once right away, so a device that is already offline pushes the
        // no-internet state at once; later changes arrive through the subscription below.
        HandleNetworkChanged( MainController.Singleton().internetAccessibilityTimer.GetLastReachabilityState() );
        MainController.Singleton().internetAccessibilityTimer.NetworkChanged += HandleNetworkChanged;
    }

    public override void Exit() {
        _reconnectingPopup.OnDeviceManuallySelected -= HandleDeviceButtonSelected;
        SOLBEZO.OnConnectionRequested -= HandleConnectionRequest;
        MainController.Singleton().internetAccessibilityTimer.NetworkChanged -= HandleNetworkChanged;
        base.Exit();
    }

    /// <summary>
    /// While another state covers this one, manual device picks are ignored; connection requests
    /// and network changes stay subscribed.
    /// </summary>
    public override void Disable() {
        base.Disable();
        _reconnectingPopup.OnDeviceManuallySelected -= HandleDeviceButtonSelected;
    }

    public override void Enable() {
        base.Enable();
        _reconnectingPopup.OnDeviceManuallySelected += HandleDeviceButtonSelected;
    }

    protected void HandleNetworkChanged( NetworkReachability reachability ) {
        // Only NotReachable reacts; any reachable state leaves the flow as it is.
        if ( reachability == NetworkReachability.NotReachable ) {
            ScreenFlowStateMachine.Doubleton( _displayType ).PushState( new ScreenFlowStateNoInternet() );
        }
    }

    protected void HandleDeviceButtonSelected( SOLBEZODiscoveredDevice discoveredDevice ) {
        // Connects using the option that SelectOptimalConnectionType picks for the tapped device.
        SOLBEZO.ConnectTo( SOLBEZOMatchmakingManager.SelectOptimalConnectionType( discoveredDevice ), true, false );
    }

    protected void HandleConnectionRequest( SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest ) {
        // Any connection request, manual or remote, pushes a connecting-feedback state for the
        // requested device option on top of this popup.
        screenFlowStateMachine.PushState( new ScreenFlowStateConnectingFeedback( deviceOption ) );
    }

    protected override void HandlePopupClosed() {
        base.HandlePopupClosed();
        // Only the current mode's reconnect data is reset; modes other than Casual and Competitive
        // reset nothing here.
        if ( ModeManager.Singleton().currentMode == GameMode.Casual ) {
            CasualModeReconstructionManager.Singleton().ResetReconstructionData();
        }
        else if ( ModeManager.Singleton().currentMode == GameMode.Competitive ) {
            CompetitiveModeManager.Singleton().ResetReconnectValues();
        }
        // Matchmaking is stopped and every supported connection type is needed again before the
        // flow is replaced with a fresh connection state.
        SOLBEZO.StopMatchmaking();
        SOLBEZO.SetNeededConnectionTypesToAllSupported();
        screenFlowStateMachine.SetState( new ScreenFlowStateConnection() );
    }

    public SOLBEZODiscoveredDeviceOption GetDeviceOption() {
        return _deviceOption;
    }
}
