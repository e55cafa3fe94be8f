/*
 * Shows a purchase popup set up for the given pass type and reacts to its outcome. The purchase
 * handler is attached after base.Enter and detached before base.Exit. Every result, success or
 * failure, is then passed to the public OnPurchaseResolved action, which starts as a no-op so it
 * can be invoked without a null check.
 */
using System;
using UnityEngine;

public class ScreenFlowStatePurchasePopup : ScreenFlowStatePopup {

    protected UIPurchasePopup _purchasePopup;
    protected PassType _passType;

    public System.Action<IAPResult> OnPurchaseResolved = (a) => {};

    public ScreenFlowStatePurchasePopup( PassType passType ) {
        _passType = passType;
    }

    public override void Enter() {
        _managedScreen = _managedPopup = _purchasePopup = UIManager.Doubleton( _displayType ).SpawnScreen<UIPurchasePopup>();
        _purchasePopup.Init( _passType );
        base.Enter();
        _purchasePopup.OnPurchaseResolved += HandlePurchaseResolved;
    }

    public override void Exit() {
        _purchasePopup.OnPurchaseResolved -= HandlePurchaseResolved;
        base.Exit();
    }

    protected void HandlePurchaseResolved( IAPResult result ) {
        if ( result.isSuccess ) {
            if ( SOLBEZO.IsNetworkLayerActive() ) {
                // On success with the network layer active, the primary display's machine switches
                // to the typer success popup, for itself only.
                ScreenFlowStateMachine.Doubleton( SOLBEZODisplayType.Primary ).SetStateForSelfOnly( new ScreenFlowStatePassPurchaseSuccessfulTyper() );
            }
        }
        else {
            if ( SOLBEZO.IsNetworkLayerActive() ) {
                SOLBEZONetworkLayer.Doubleton( _displayType ).SOLBEZOCallPopGameState(); // We are pushing this from a player because the other player could be on the typing keyboard
                // On failure, the other side pops first, then this machine pops this popup, and
                // the primary display pushes an IAP failure popup carrying the result.
                screenFlowStateMachine.PopState();
                ScreenFlowStateMachine.Doubleton( SOLBEZODisplayType.Primary ).PushState( new ScreenFlowStateIAPFailurePopup( result ) );
            }
        }

        OnPurchaseResolved( result );
    }
}
