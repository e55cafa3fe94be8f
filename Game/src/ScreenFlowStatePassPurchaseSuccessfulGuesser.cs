/*
 * Spawns the guesser's pass-purchase-successful popup into both managed fields before base.Enter,
 * so the popup base can hook its close event.
 */
using UnityEngine;

public class ScreenFlowStatePassPurchaseSuccessfulGuesser : ScreenFlowStatePopup {

    protected UIPassPurchaseSuccessfulGuesser _passPurchaseSuccessful;

    public ScreenFlowStatePassPurchaseSuccessfulGuesser() {}

    public override void Enter() {
        _managedScreen = _managedPopup = _passPurchaseSuccessful = UIManager.Doubleton( _displayType ).SpawnScreen<UIPassPurchaseSuccessfulGuesser>();
        base.Enter();
    }
}
