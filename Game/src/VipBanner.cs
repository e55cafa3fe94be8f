/*
 * Fills a banner with the sprite for the last active pass's type, taken from the pass config. On
 * the Input device it chooses between the default banner object and a mobile guesser version. The
 * guesser version is shown only for the Secondary display on a phone or tablet, and it also gets
 * the sprite, the pass owner's device icon and the owner's device name from PassManager. On other
 * roles, neither object's active state is changed here.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class VipBanner : RectTransformBehaviour {

	#region Members

	#region Serialized

	[Header("References")]
	[SerializeField]
	protected Image _defaultPassImage = default;
	[SerializeField]
	protected TimeRemainingDisplay _timeRemainingDisplay = default;

	[Header("Guesser References")]
	[SerializeField]
	protected GameObject _defaultPassObject = default;
	[SerializeField]
	protected GameObject _mobileGuesserPassObject = default;
	[SerializeField]
	protected Image _mobileGuesserPassImage = default;
	[SerializeField]
	protected DeviceIcon _passOwningDeviceIcon = default;
	[SerializeField]
	protected TextMeshProUGUI _passOwningDeviceNameText = default;

	#endregion

	#region Protected

	protected PassType _activePassType;
	protected Sprite _activePassSprite = default;

    #endregion

	#endregion

	#region Public Methods

	/// <summary>
	/// The type and sprite come from the same activeIAPProduct lookup, so the guesser details below
	/// describe the same pass.
	/// </summary>
	public void SetupBanner(SOLBEZODisplayType displayType) {
		_displayType = displayType;

		IAPActiveProduct activeIAPProduct = PassManager.Singleton().GetLastActiveProduct();
        _activePassType = PassManager.Singleton().GetActivePassType(activeIAPProduct);
		_activePassSprite = MainController.Singleton().passConfig.GetSpriteForPassType(_activePassType);

		_defaultPassImage.sprite = _activePassSprite;

        //The Input device should also have a guesser version on screen.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input) {
			// Example: with the Input role, the Primary display shows the default object. The
			// Secondary display of a phone or tablet shows the guesser object instead.
			bool showGuesserBanner = _displayType == SOLBEZODisplayType.Secondary && SOLBEZO.IsPhoneOrTablet();
			_mobileGuesserPassObject.SetActive(showGuesserBanner);
			_defaultPassObject.SetActive(!showGuesserBanner);

			if (showGuesserBanner) {
                _mobileGuesserPassImage.sprite = _activePassSprite;
                PassManager.Singleton().SetupPassOwnerDeviceIcon(_passOwningDeviceIcon, activeIAPProduct);
                _passOwningDeviceNameText.text = PassManager.Singleton().GetActivePassOwnerDeviceName(_displayType, false, activeIAPProduct, false);
            }
        }
	}

	#endregion

}
