/*
 * Spawns the typer's pass-purchase-successful popup into both managed fields before base.Enter, so
 * the popup base can hook its close event.
 */
using UnityEngine;

public class ScreenFlowStatePassPurchaseSuccessfulTyper : ScreenFlowStatePopup {

    protected UIPassPurchaseSuccessfulTyper _passPurchaseSuccessful;

    public ScreenFlowStatePassPurchaseSuccessfulTyper() {}

    public override void Enter() {
        _managedScreen = _managedPopup = _passPurchaseSuccessful = UIManager.Doubleton(_displayType).SpawnScreen<UIPassPurchaseSuccessfulTyper>();
        base.Enter();
    }
}
