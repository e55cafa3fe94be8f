/*
 * Popup state shown after a failed connection. It initializes the failure screen with the target
 * device option and error, and while entered it listens for a new SOLBEZO connection request. On
 * such a request it removes itself from the state machine and pushes a connecting feedback state
 * for the newly requested device, so the failure popup is replaced rather than left underneath.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenFlowStateConnectionFailedPopup : ScreenFlowStatePopup
{
    protected UIConnectionFailedPopup _connectionFailedPopup;
    protected SOLBEZODiscoveredDeviceOption _failedTargetDeviceOption;
    protected SOLBEZONetworkError _failureType;

    public ScreenFlowStateConnectionFailedPopup(SOLBEZODiscoveredDeviceOption failedTargetDeviceOption, SOLBEZONetworkError failureType)
    {
        _failedTargetDeviceOption = failedTargetDeviceOption;
        _failureType = failureType;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _connectionFailedPopup = SpawnConnectionFailedPopup();
        _connectionFailedPopup.Init(_failedTargetDeviceOption, _failureType);
        SOLBEZO.OnConnectionRequested += HandleConnectionRequest;
        base.Enter();
    }

    public override void Exit()
    {
        SOLBEZO.OnConnectionRequested -= HandleConnectionRequest;
        base.Exit();
    }

    protected UIConnectionFailedPopup SpawnConnectionFailedPopup()
    {
        return UIManager.Doubleton(_displayType).SpawnScreen<UIConnectionFailedPopup>();
    }

    protected void HandleConnectionRequest(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest)
    {
        screenFlowStateMachine.RemoveState(this);
        screenFlowStateMachine.PushState(new ScreenFlowStateConnectingFeedback(deviceOption));
    }
}
