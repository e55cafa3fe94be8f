using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System;

// Holds the logic to handle a popup presented to the user if the other device has a different app version this device.
public class UIMismatchedAppVersionPopup : UISlidingPopup
{
	[Header("References")]
	[SerializeField] protected Button _openAppStoreButton;
	[SerializeField] protected Button _quitButton;
	[SerializeField] protected Image _myDeviceIcon;
	[SerializeField] protected Image _theirDeviceIcon;
	[SerializeField] protected TextMeshProUGUI _myAppVersionText;
	[SerializeField] protected TextMeshProUGUI _theirAppVersionText;

	[Header("Config")]
	[SerializeField] protected string _appVersionPrefix = "VER";    // The version # prefix to use. Example: "VER 3.3.4"

	public System.Action OnExitMisMatchedAppVersionPopup = delegate { };

	protected SOLBEZODiscoveredDeviceOption _failedTargetDeviceOption;
	protected string _otherDeviceVersion;


    /// <summary>
    /// Must run before EnterScreen so the icons and version labels are filled in before the popup
    /// shows.
    /// </summary>
    public virtual void Init(SOLBEZODiscoveredDeviceOption failedTargetDeviceOption, string targetDeviceAppVersion)
    {
        _failedTargetDeviceOption = failedTargetDeviceOption;

		_otherDeviceVersion = targetDeviceAppVersion;

		_myDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetIntendedProductType()).deviceIcon;
		_theirDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(_failedTargetDeviceOption.productType).deviceIcon;

		// Trim the prefix so there is exactly one " " between it and the version text.
		// This should be handled in the config but just to be safe.
		_appVersionPrefix = _appVersionPrefix.Trim();

		// With the default prefix this gives "VER " followed by the compatibility version, for
		// example "VER 3.3.4".
		_myAppVersionText.text = _appVersionPrefix +" "+LorriNorBuildSettings.Singleton().compatibilityVersion;
		_theirAppVersionText.text = _appVersionPrefix +" "+ targetDeviceAppVersion;
    }

    #region UIScreenFlowEntry Functions

    /// <summary>
    /// On platforms without store linking the store button is hidden and gets no listener, so only
    /// quit remains.
    /// </summary>
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        
		if (AppStoreHelper.PlatformHasAppStoreLinking())
		{
			_openAppStoreButton.onClick.AddListener(HandleOpenAppStoreButtonPressed);
		}
		else
		{
			_openAppStoreButton.gameObject.SetActive(false);
		}

		_quitButton.onClick.AddListener(HandleCloseButtonPressed);
    }

	/// <summary>
	/// Listeners are cleared before the base exit so a re-entry does not stack a second handler on
	/// each button.
	/// </summary>
	public override void ExitScreen()
	{
		_quitButton.onClick.RemoveAllListeners();
		_openAppStoreButton.onClick.RemoveAllListeners();

		base.ExitScreen();
	}

    #endregion

    #region Callback Functions

	protected void HandleOpenAppStoreButtonPressed()
	{
		// The popup is closed first, and the exit event fires, before the store page is opened.
		HandleCloseButtonPressed();

		// Open the link to the native app store (if we have one on this platform).
		AppStoreHelper.OpenLinkToAppStorePage();
	}

    /// <summary>
    /// The exit event is raised from all three exit paths, so one close can invoke it more than
    /// once. Subscribers must tolerate repeated calls.
    /// </summary>
    protected override void HandleCloseButtonPressed()
    {
        OnExitMisMatchedAppVersionPopup();      // Ensure the event gets invoked.

        base.HandleCloseButtonPressed();
    }

    protected override void HandleGeneralOutroComplete()
    {
        OnExitMisMatchedAppVersionPopup();      // Ensure the event gets invoked.

        base.HandleGeneralOutroComplete();
    }

    protected override void DoOutroAnimation(bool velocityBased = false, bool animateUpward = false)
    {
        OnExitMisMatchedAppVersionPopup();      // Ensure the event gets invoked.

        base.DoOutroAnimation(velocityBased, animateUpward);
    }

    #endregion
}
