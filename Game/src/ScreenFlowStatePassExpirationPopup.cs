/*
 * Shows the pass-expiration popup on this state's display. While a ScreenFlowStateConnection is
 * anywhere in the stack, it stops matchmaking on Enter and starts it again on Exit.
 */
using UnityEngine;

public class ScreenFlowStatePassExpirationPopup : ScreenFlowStatePopup {

    protected UIPassExpirationPopup _passExpirationPopup;

    public ScreenFlowStatePassExpirationPopup() {}

    public override void Enter() {
        _managedScreen = _managedPopup = _passExpirationPopup = UIManager.Doubleton( _displayType ).SpawnScreen<UIPassExpirationPopup>();
        base.Enter();
        if( screenFlowStateMachine.ScreenIsInStack<ScreenFlowStateConnection>() ) {
            SOLBEZO.StopMatchmaking();
        }
    }

    public override void Exit() {
        base.Exit();
        if( screenFlowStateMachine.ScreenIsInStack<ScreenFlowStateConnection>() ) {
            SOLBEZO.StartMatchmaking();
        }
    }

    protected override void HandlePopupClosed() {
        base.HandlePopupClosed();
        // When the popup is closed and the network layer is active, the other side is asked to pop
        // its matching pass-expiration state too.
        if( SOLBEZO.IsNetworkLayerActive() ) {
            SOLBEZONetworkLayer.Doubleton( _displayType ).SOLBEZOCallPopGameStatePassExpirationPopup();
        }
    }
}
