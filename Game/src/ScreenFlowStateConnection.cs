using UnityEngine;
using UnityEngine.Events;

/*
    This is the Connection screen / state that hitting the "BACK" button on the Guesser
    should take you to. For the Typer, takes you to this state from standby when there's
    a connection error for some reason.
 */
public class ScreenFlowStateConnection : ScreenFlowState
{
    protected UIConnectionScreen _connectionScreen;
    protected static ScreenFlowStateConnection _singleton;

	public ScreenFlowStateConnection() : base() {}

    /// <summary>
    /// Clears reconstruction and mode state so that returning to this screen does not resume a
    /// previous game.
    /// </summary>
    public override void Enter()
    {
        // Resets reconstructionscreen on connectionscreen!
        if (CasualModeReconstructionManager.Singleton() != null)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.None);
        }
        if (CompetitiveModeManager.Singleton() != null)
        {
            CompetitiveModeManager.Singleton().ResetReconnectValues();
        }
        if (ModeManager.Singleton() != null)
        {
            ModeManager.Singleton().SetCurrentMode(GameMode.None); // Reset current mode so we don't try to open reconstruction...
        }
        
        _managedScreen = _connectionScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIConnectionScreen>();
        _connectionScreen.OnDeviceSelected += HandleDeviceSelected;
        _connectionScreen.OnHelpRequested += HandleHelpRequested;
        SOLBEZO.OnConnectionRequested += HandleConnectionRequest;
        // Checks the current reachability right away, since the NetworkChanged event fires only on
        // later changes.
        HandleNetworkChanged(MainController.Singleton().internetAccessibilityTimer.GetLastReachabilityState());
        MainController.Singleton().internetAccessibilityTimer.NetworkChanged += HandleNetworkChanged;
        // Holds the newest entered instance; Exit clears it only if it is still this one.
        _singleton = this;

        base.Enter();
    }

    public override void Exit()
    {
        _connectionScreen.OnDeviceSelected -= HandleDeviceSelected;
        _connectionScreen.OnHelpRequested -= HandleHelpRequested;
        SOLBEZO.OnConnectionRequested -= HandleConnectionRequest;
        MainController.Singleton().internetAccessibilityTimer.NetworkChanged -= HandleNetworkChanged;
        if (this == _singleton)
        {
            _singleton = null;
        }

        base.Exit();
    }

    /// <summary>
    /// Only device selection is paused while covered; connection requests and network changes stay
    /// subscribed, so a popup on top can still trigger pushes from here.
    /// </summary>
    public override void Disable()
    {
        base.Disable();
        _connectionScreen.OnDeviceSelected -= HandleDeviceSelected;
    }

    public override void Enable()
    {
        base.Enable();
        _connectionScreen.OnDeviceSelected += HandleDeviceSelected;
    }

    protected void HandleDeviceSelected(SOLBEZODiscoveredDevice discoveredDevice)
    {
        // Airplay is sad so present a screen for it
        if (discoveredDevice.productType == SOLBEZOProductType.Airplay)
        {
            screenFlowStateMachine.PushState(new ScreenFlowStateAirplayHowToPopup(HandleConnectionRequest));
        }
        else // MC connects faster through a screen to screen method so no need to push screen for it
        {
            // Other product types connect directly with no intermediate help screen.
            SOLBEZO.ConnectTo(SOLBEZOMatchmakingManager.SelectOptimalConnectionType(discoveredDevice), true, false);
        }
    }

    protected void HandleHelpRequested()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateConnectionHelpPopup());
    }

    protected void HandleConnectionRequest(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest)
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateConnectingFeedback(deviceOption));
    }

    /// <summary>
    /// Pushes a no-internet popup every time the network reports NotReachable, including at Enter.
    /// </summary>
    protected void HandleNetworkChanged(NetworkReachability reachability)
    {
        if (reachability == NetworkReachability.NotReachable)
        {
            ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateNoInternet());
        }
    }

    public static ScreenFlowStateConnection Singleton()
    {
        return _singleton;
    }
}
