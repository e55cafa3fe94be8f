/*
 * Shows player-select feedback and routes the flow onward when the screen asks for the next
 * screen. The handler is attached before base.Enter and detached in Exit, so it fires only while
 * this state is entered. In Casual mode the constructor flag chooses between gameplay and pack
 * select; other modes hand off to CompetitiveModeScreenFlowHelper.
 */
using UnityEngine;

public class ScreenFlowStatePlayerSelectFeedback : ScreenFlowState {

    protected UIPlayerSelectFeedbackScreen _playerSelectFeedbackScreen;
    protected bool _transitionToGameplay;

    public ScreenFlowStatePlayerSelectFeedback( bool transitionToGameplay = false ) {
        _transitionToGameplay = transitionToGameplay;
    }

    public override void Enter() {
        _managedScreen = _playerSelectFeedbackScreen = UIManager.Doubleton( _displayType ).SpawnScreen<UIPlayerSelectFeedbackScreen>();
        _playerSelectFeedbackScreen.OnNextScreen += HandleNextScreen;
        base.Enter();
    }

    public override void Exit() {
        _playerSelectFeedbackScreen.OnNextScreen -= HandleNextScreen;
        base.Exit();
    }

    protected void HandleNextScreen() {
        if ( ModeManager.Singleton().currentMode == GameMode.Casual ) {
            if ( _transitionToGameplay ) {
                // Under the ContentTest gameplay test mode, gameplay is skipped and an entry
                // chooser popup is pushed on top instead.
                if ( DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest ) {
                    // Roles cross over: an Input device sets the other side to guesser gameplay
                    // and itself to typer gameplay, and any other role does the reverse and also
                    // plays the lead-in stinger.
                    if ( screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input ) {
                        SOLBEZONetworkLayer.Doubleton( _displayType ).SOLBEZOCallSetGameStateGuesserGameplay();
                        screenFlowStateMachine.SetState( new ScreenFlowStateTyperGameplay() );
                    }
                    else {
                        SOLBEZONetworkLayer.Doubleton( _displayType ).SOLBEZOCallSetGameStateTyperGameplay();
                        AudioManager.Singleton().nonGameplay.PlayGameplayLeadInStinger();
                        screenFlowStateMachine.SetState( new ScreenFlowStateGuesserGameplay() );
                    }
                }
                else {
                    screenFlowStateMachine.PushState( new ScreenFlowStateEntryChooserPopup() );
                }
            }
            else {
                // Pass info is synced to the other device before both sides move to pack select.
                PassManager.Singleton().SyncPassInfoToOtherDevice();
                SOLBEZONetworkLayer.Doubleton( _displayType ).SOLBEZOCallSetGameStatePackSelect();
                screenFlowStateMachine.SetState( new ScreenFlowStatePackSelect() );
            }
        }
        else {
            CompetitiveModeScreenFlowHelper.SelectedPlayer( _displayType );
        }
    }
}
