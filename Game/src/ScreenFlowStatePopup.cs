/*
 * Base for popup states. A subclass must set _managedPopup before calling base.Enter, which
 * subscribes HandlePopupClosed to the popup's close event; Exit unsubscribes it.
 */
using UnityEngine;

public abstract class ScreenFlowStatePopup : ScreenFlowState {

    protected UIPopup _managedPopup;

    protected ScreenFlowStatePopup() {}

    public override void Enter() {
        if( _managedPopup == null ) {
            Debug.LogError( "Error in class "+GetType().ToString()+". Need to set _managedPopup to a reference of the screen we are currently managing before running base.Enter() so ScreenFlowStatePopup can listen for the UIPopup's OnPopupClosed event." );
        }
        _managedPopup.OnPopupClosed += HandlePopupClosed;
        base.Enter();
    }

    public override void Exit() {
        _managedPopup.OnPopupClosed -= HandlePopupClosed;
        base.Exit();
    }

    /// <summary>
    /// By default, closing removes this state from the machine; overrides call this first, then add
    /// their own follow-up.
    /// </summary>
    protected virtual void HandlePopupClosed() {
        screenFlowStateMachine.RemoveState( this );
    }
}
