using UnityEngine;

/*
    A screen to pop up when connecting.
    This should be for the displaytype it was initialized on instead
    of the device that is calling for it (no guesser sees the previsous screen
    on the typer screen)
 */

public class ScreenFlowStateConnectingFeedback : ScreenFlowStateConnectingBasePopup
{
    protected SOLBEZODiscoveredDeviceOption _deviceOption;
    protected UIConnectionFeedbackPopup _connectionFeedbackPopup;

    public ScreenFlowStateConnectingFeedback(SOLBEZODiscoveredDeviceOption deviceOption) : base()
    {
        _deviceOption = deviceOption;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _connectionFeedbackPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIConnectionFeedbackPopup>();
        _connectionFeedbackPopup.Init(_deviceOption);
        base.Enter();
        
    }
    
    /// <summary>
    /// After a failure the subscriptions are dropped, so later failures or reconstructions are
    /// ignored by this popup.
    /// </summary>
    protected void HandleConnectionFailed(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, NetworkErrorPreset error)
    {
        UnsubscribeFromConnectingActions();
        _connectionFeedbackPopup.FailOut();

        // Presets flagged dontShowPopup fail quietly with only the feedback popup's fail-out.
        if (!error.dontShowPopup)
        {
            screenFlowStateMachine.PushState(new ScreenFlowStateNetworkErrorPopup(error));
        }
    }

    /// <summary>
    /// Extends the base subscription with failure events; the override pair must stay symmetric.
    /// </summary>
    protected override void SubscribeToConnectingActions()
    {
        base.SubscribeToConnectingActions();
        SOLBEZO.OnConnectionFailed += HandleConnectionFailed;
    }

    protected override void UnsubscribeFromConnectingActions()
    {
        base.UnsubscribeFromConnectingActions();
        SOLBEZO.OnConnectionFailed -= HandleConnectionFailed;
    }

    protected override void HandleEarlyReconstructionBailout()
    {
        base.HandleEarlyReconstructionBailout();
        UnsubscribeFromConnectingActions();
        _connectionFeedbackPopup.FailOut();
    }
}
