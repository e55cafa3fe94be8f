/*
 * Popup state for the Airplay help screen that passes SOLBEZO connection requests on to a callback
 * supplied by whoever created it. The subscription is added on Enter and Enable and removed on
 * Exit and Disable, so requests are forwarded only while the popup is active.
 */
using UnityEngine;
using UnityEngine.Events;

/*
    Displays info for troubleshooting Airplay
 */
public class ScreenFlowStateAirplayHowToPopup : ScreenFlowStatePopup
{
    protected UIAirplayHowToPopup _airplayHowToPopup;

    /// <summary>
    /// Invoked with the connection type, device option and remote flag exactly as SOLBEZO delivered
    /// them.
    /// </summary>
    protected UnityAction<SOLBEZOConnectionType, SOLBEZODiscoveredDeviceOption, bool> _handleConnectionRequestAction;

    public ScreenFlowStateAirplayHowToPopup(UnityAction<SOLBEZOConnectionType, SOLBEZODiscoveredDeviceOption, bool> handleConnectionRequest) : base()
    {
        _handleConnectionRequestAction = handleConnectionRequest;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _airplayHowToPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIAirplayHowToPopup>();
        base.Enter();
        SOLBEZO.OnConnectionRequested += HandleConnectionRequest;
    }

    public override void Exit()
    {
        base.Exit();
        SOLBEZO.OnConnectionRequested -= HandleConnectionRequest;
    }

    public override void Enable()
    {
        base.Enable();
        SOLBEZO.OnConnectionRequested += HandleConnectionRequest;
    }

    public override void Disable()
    {
        base.Disable();
        SOLBEZO.OnConnectionRequested -= HandleConnectionRequest;
    }

    protected void HandleConnectionRequest(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest)
    {
        _handleConnectionRequestAction.Invoke(connectionType, deviceOption, remoteConnectionRequest);
    }
}
