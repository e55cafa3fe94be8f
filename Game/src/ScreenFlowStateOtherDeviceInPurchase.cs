/*
 * Screen state that spawns the other-device-in-purchase popup as its managed screen, without
 * setting a managed popup.
 */
using UnityEngine;

public class ScreenFlowStateOtherDeviceInPurchase : ScreenFlowState
{
    protected UIOtherDeviceInPurchasePopup _otherDeviceInPurchasePopup;
    
    public ScreenFlowStateOtherDeviceInPurchase()
    {

    }

    public override void Enter()
    {
        _managedScreen = _otherDeviceInPurchasePopup = UIManager.Doubleton(_displayType).SpawnScreen<UIOtherDeviceInPurchasePopup>();

        base.Enter();
    }
}
