/*
 * Purchase popup for a pass, where Init must store the pass type before EnterScreen. On entry it
 * records the scrim's end color and the panel's end position, starts the scrim transparent and the
 * panel one height lower, tweens both into place, and starts the native purchase. The callback
 * resumes reconnection, prepares the reward sequence on success, and raises OnPurchaseResolved
 * with the result in every case.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPurchasePopup : UIPopup
{
	[Header("References")]
	[SerializeField] protected Image _scrim = default;
	[SerializeField] protected RectTransform _slideInPopup = default;

    [Header("Animation Settings")]
    [SerializeField] protected DOTweenValues _scrimFadeInValues = new DOTweenValues(0.5f, Ease.Linear);
    [SerializeField] protected DOTweenValues _popupSlideInValues = new DOTweenValues(0.5f, Ease.InOutExpo);

	protected Color _scrimEndColor;
	protected Vector2 _popupEndAnchoredPosition;
    protected PassType _passType;

    public System.Action<IAPResult> OnPurchaseResolved = (IAPResult result) => { };

	public void Init(PassType passType)
	{
		_passType = passType;
	}
    
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

		//Prep
		_scrimEndColor = _scrim.color;
		// Keeps the end color's RGB with alpha 0, so the tween fades only the alpha.
		_scrim.color = new Color(_scrimEndColor.r, _scrimEndColor.g, _scrimEndColor.b, 0);
		_popupEndAnchoredPosition = _slideInPopup.anchoredPosition;
		float popupHeight = _slideInPopup.sizeDelta.y;
		// Example: a 400-high panel ending at y 0 starts at y -400.
		_slideInPopup.anchoredPosition = new Vector2(_slideInPopup.anchoredPosition.x, _slideInPopup.anchoredPosition.y - popupHeight);

		//Anim
		_scrim.DOColor(_scrimEndColor, _scrimFadeInValues);
		_slideInPopup.DOAnchorPos(_popupEndAnchoredPosition, _popupSlideInValues);

		//Actual Function
		TriggerNativePurchaseLogic(_passType);
    }

    protected void TriggerNativePurchaseLogic(PassType passType)
	{
        // Reconnection stays suspended while the store purchase runs, and PassPurchaseCallback
        // resumes it.
        SOLBEZO.SuspendReconnect();

        // Stays null when the config has no product for the pass. The tap is logged under the pass
        // type name followed by PassButton.
        string productIDForAnalytics = null;
        SOLBEZODeviceRole device = ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole;

		IAPStoreItem product = IAPConfig.Singleton().GetProduct(passType);
		if(product != null)
        {
            productIDForAnalytics = product.GetId();
        }

        AnalyticsManager.Singleton().ButtonTap(passType.ToString() + "PassButton", device, productIDForAnalytics);

        IAPProxy.Singleton().Purchase(passType, PassPurchaseCallback);
	}

    protected void PassPurchaseCallback(IAPResult result)
	{
        SOLBEZO.ResumeReconnect();

		if(result.isSuccess == true)
		{
			if(DebugConfig.Singleton().GetLogMonetizationSystems())
			{
				Debug.Log("Succeeded in purchasing: " + result.passType);
			}
			PassManager.Singleton().PrepareGameForPassRewardSequence(_displayType);
		}
		else
		{
			 Debug.Log("Failed because of: " + result.failureReason);
		}
		OnPurchaseResolved(result);
	}
}
