/*
 * Main pause-menu popup. On close it removes itself and, if this display has a network layer,
 * tells the other side to close its pause feedback.
 */
using UnityEngine;

public class ScreenFlowStatePauseMenuPopup : ScreenFlowStatePauseMenuPopupBase {

    public ScreenFlowStatePauseMenuPopup() { }

    public ScreenFlowStatePauseMenuPopup( State state ) : base( state ) { }

    public override void Enter() {
        _managedScreen = _managedPopup = _pauseMenu = UIManager.Doubleton( _displayType ).SpawnScreen<UIPauseMenuPopup>();
        base.Enter();
    }

    protected override void HandlePopupClosed() {
        base.HandlePopupClosed();
        if ( SOLBEZONetworkLayer.Doubleton( _displayType ) != null ) {
            // Example: paused over ScreenFlowStateTyperGameplay, no close-feedback call is sent.
            if ( !( _stateBeneathPauseScreen is ScreenFlowStateTyperGameplay ) ) {
                SOLBEZONetworkLayer.Doubleton( _displayType ).SOLBEZOCallClosePauseMenuFeedback();
            }
        }
    }
}
