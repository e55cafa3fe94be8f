/*
 * Popup state for a failed purchase. After the popup base has entered, it initializes the failure
 * screen with the IAPResult and the restore-purchases flag, which defaults to false.
 */
using UnityEngine;

/*
    Popup for when in-app-purchasing fails.
 */
public class ScreenFlowStateIAPFailurePopup : ScreenFlowStatePopup
{
    protected UIIAPFailurePopup _iapFailurePopup;
    protected IAPResult _iapResult;
    protected bool _restorePurchases;

    public ScreenFlowStateIAPFailurePopup(IAPResult iapResult, bool restorePurchases = false) : base()
    {
        _iapResult = iapResult;
        _restorePurchases = restorePurchases;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _iapFailurePopup = UIManager.Doubleton(_displayType).SpawnScreen<UIIAPFailurePopup>();
        base.Enter();

        _iapFailurePopup.Init(_iapResult, _restorePurchases);
    }
}
