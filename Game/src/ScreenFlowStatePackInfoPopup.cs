/*
 * Popup state that shows info for one trivia pack and starts play when the popup raises
 * OnPlayPack. In casual mode, the next state depends on whether the group is fresh, on the
 * gameplay test mode, and on the device role. In every other mode, the choice is handed to
 * CompetitiveModeScreenFlowHelper.
 */
using UnityEngine;

public class ScreenFlowStatePackInfoPopup : ScreenFlowStatePopup
{
    protected UIPackInfoPopup _packInfoPopup;

    public UIPackSelectScreen packSelectScreenUI;

    protected TriviaPack _triviaPack;
    
    public ScreenFlowStatePackInfoPopup(TriviaPack triviaPack)
    {
        _triviaPack = triviaPack;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _packInfoPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIPackInfoPopup>();

        // Here Init runs after base.Enter and receives this state as its second argument.
        base.Enter();
        _packInfoPopup.Init(_triviaPack, this);
        _packInfoPopup.OnPlayPack += HandlePlayPack;
    }

    public override void Exit()
    {
        _packInfoPopup.OnPlayPack -= HandlePlayPack;
        base.Exit();
    }

    protected void HandlePlayPack ()
    {
        if (ModeManager.Singleton().currentMode == GameMode.Casual)
        {
            // A fresh group goes to player select on both devices first.
            if (PlayerDataManager.Singleton().IsFreshGroup()) {
                SOLBEZONetworkLayer.Doubleton (_displayType)
                                .SOLBEZOCallSetGameStatePlayerSelect();

                screenFlowStateMachine.SetState (ScreenFlowStateHelper
                    .GetPlayerSelectState(
                        screenFlowStateMachine.deviceRole));
            } else {

                // Content test mode pushes the entry chooser popup on top instead of replacing the
                // state.
                if (DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
                {
                    // Each device sets its own gameplay screen and tells the other device to show
                    // the other one: Input sets typer locally and sends guesser gameplay, and any
                    // other role does the reverse and plays the lead-in stinger.
                    if (screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input)
                    {
                        SOLBEZONetworkLayer.Doubleton (_displayType)
                                        .SOLBEZOCallSetGameStateGuesserGameplay();
                        
                        screenFlowStateMachine.SetState(new ScreenFlowStateTyperGameplay());
                    }
                    else
                    {
                        SOLBEZONetworkLayer.Doubleton (_displayType)
                            .SOLBEZOCallSetGameStateTyperGameplay();
                        
                        //no need for network callback, it happens via network call too
                        AudioManager.Singleton().nonGameplay.PlayGameplayLeadInStinger();
                        screenFlowStateMachine.SetState(new ScreenFlowStateGuesserGameplay());
                    }
                }
                else
                {
                    screenFlowStateMachine.PushState(new ScreenFlowStateEntryChooserPopup());
                }
            }
        }
        else
        {
            CompetitiveModeScreenFlowHelper.SelectedPack (_displayType);
        }
    }
}
