/*
 * Warning popup state for a discovered device whose connection type is outdated. While it is
 * active it listens for SOLBEZO connection requests and for the popup's exit event. The exit is
 * relayed once to OnExitOutdatedConnectionTypeWarning. A connection request replaces this popup
 * with connecting feedback for the requested device.
 */
using UnityEngine;

public class ScreenFlowStateOutdatedConnectionTypeWarningPopup : ScreenFlowStatePopup
{
    protected UIOutdatedConnectionTypeWarningPopup _outdatedConnectionTypeWarningPopup;
    protected SOLBEZODiscoveredDeviceOption _failedTargetDeviceOption;
    protected string _targetDeviceAppVersion;

    public System.Action OnExitOutdatedConnectionTypeWarning = () => { };

    public ScreenFlowStateOutdatedConnectionTypeWarningPopup (
                                                    SOLBEZODiscoveredDeviceOption failedTargetDeviceOption)
    {
        _failedTargetDeviceOption = failedTargetDeviceOption;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _outdatedConnectionTypeWarningPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIOutdatedConnectionTypeWarningPopup>();
        _outdatedConnectionTypeWarningPopup.Init(_failedTargetDeviceOption);
        SOLBEZO.OnConnectionRequested += HandleConnectionRequest;
        _outdatedConnectionTypeWarningPopup.OnExitOutdatedConnectionTypeWarningPopup +=
                                            HandleExitOutdatedConnectionTypeWarningPopup;

        base.Enter();
    }

    public override void Exit()
    {
        SOLBEZO.OnConnectionRequested -= HandleConnectionRequest;
        _outdatedConnectionTypeWarningPopup.OnExitOutdatedConnectionTypeWarningPopup -=
                                            HandleExitOutdatedConnectionTypeWarningPopup;

        base.Exit();
    }

    protected void HandleExitOutdatedConnectionTypeWarningPopup ()
    {
        OnExitOutdatedConnectionTypeWarning();

        // One-shot, so the outward event fires once; the removal in Exit then does nothing.
        _outdatedConnectionTypeWarningPopup.OnExitOutdatedConnectionTypeWarningPopup -=
                                            HandleExitOutdatedConnectionTypeWarningPopup;
    }

    protected void HandleConnectionRequest(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest)
    {
        // This state is removed before the push, so the connecting feedback does not stack on top
        // of the warning. The device option comes from the request, not from the option this popup
        // was built with.
        screenFlowStateMachine.RemoveState(this);

        screenFlowStateMachine.PushState(new ScreenFlowStateConnectingFeedback(deviceOption));
    }
}
