/*
 * A button tied to one pass type. InitPurchaseButton stores the type, GetButtonPriceString asks
 * IAPProxy for that type's price, and SetButtonText and HideButtonPriceText show or hide the text
 * label.
 */
using UnityEngine;
using TMPro;

public class PurchaseButton : GeneralButton {

	#region Members

	#region Public
	public TextMeshProUGUI buttonText = default;
	#endregion

	#region Protected

	protected PassType _passType;

	#endregion

	#endregion

	#region Public Methods

	public void InitPurchaseButton(PassType passType) {
		_passType = passType;
	}

	/// <summary>
	/// Uses the default PassType value until InitPurchaseButton has been called.
	/// </summary>
	public string GetButtonPriceString() {
		return IAPProxy.Singleton().GetPrice(_passType);
	}

	public void HideButtonPriceText() {
		buttonText.gameObject.SetActive(false);
    }

	public void SetButtonText(string _buttonText) {
		buttonText.gameObject.SetActive(true);
		buttonText.text = _buttonText;
    }

	#endregion
}
