/*
 * Shows an in-app purchase failure. Init picks the header by whether this was a restore or a
 * purchase, and the body from the error config entry for the failure reason. The dismiss button
 * closes the popup and is only wired while the popup is on screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIIAPFailurePopup : UIScalingPopup
{
	#region Serialized Variables

	[Header("References")]
	[SerializeField] protected TextMeshProUGUI _headerText = null;
	[SerializeField] protected TextMeshProUGUI _bodyText = null;
	[SerializeField] protected Button _dismissButton = null;

	[Header("Text")]
	[SerializeField]	protected string _restorePurchasesHeaderText;
	[SerializeField]	protected string _iapHeaderText;

	#endregion

	protected IAPResult _iapResult = null;
	protected IAPErrorConfig.IAPErrorInfo _errorInfo = null;
	protected bool _restorePurchases = false;

	public void Init(IAPResult iapResult, bool restorePurchases)
	{
		_iapResult = iapResult;
		_restorePurchases = restorePurchases;
		_errorInfo = MainController.Singleton().iapErrorConfig.GetIAPErrorInfo(iapResult.failureReason);

		if (restorePurchases)
		{
			_headerText.text = _restorePurchasesHeaderText;
		}
		else
		{
			_headerText.text = _iapHeaderText;
		}

		if (_errorInfo != null)
		{
			_bodyText.text = _errorInfo.bodyText;
		}
		else
		{
			// When the config has no entry for the reason, the enum name of the failure reason is
			// shown as the body.
			_bodyText.text = iapResult.failureReason.ToString();
		}
	}

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		_dismissButton.onClick.AddListener(HandleCloseButtonPressed);
	}

	public override void ExitScreen()
	{
		_dismissButton.onClick.RemoveListener(HandleCloseButtonPressed);
		base.ExitScreen();
	}
}
