using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System;

// Holds the logic to handle a popup presented to the user if the other device uses an outdated connection type.
public class UIOutdatedConnectionTypeWarningPopup : UISlidingPopup
{
	[Header("References")]
	[SerializeField] protected Button _quitButton;
	[SerializeField] protected Image _theirDeviceIcon;
	[SerializeField] protected TextMeshProUGUI _theirDeviceName;
	[SerializeField] protected TextMeshProUGUI _bodyText;

	[Header("Config")]
	[SerializeField] protected string _replaceWithDeviceName = "[deviceName]";		// THIS NEEDS TO MATCH WITH THE STRING IN THE LOCAL LOC FILE!

	public System.Action OnExitOutdatedConnectionTypeWarningPopup = delegate { };

	protected SOLBEZODiscoveredDeviceOption _failedTargetDeviceOption;

    /// <summary>
    /// Call before showing. Replace edits the body in place, so a second Init finds no placeholder
    /// and keeps the first name.
    /// </summary>
    public virtual void Init(SOLBEZODiscoveredDeviceOption failedTargetDeviceOption)
    {
        _failedTargetDeviceOption = failedTargetDeviceOption;

		_theirDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(_failedTargetDeviceOption.productType).deviceIcon;
		_theirDeviceName.text = failedTargetDeviceOption.deviceDisplayName;

		_bodyText.text = _bodyText.text.Replace(_replaceWithDeviceName, failedTargetDeviceOption.deviceDisplayName);
    }

    #region UIScreenFlowEntry Functions

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        _quitButton.onClick.AddListener(HandleCloseButtonPressed);
    }

	/// <summary>
	/// Clears the quit listener so a re-entry does not add a second one.
	/// </summary>
	public override void ExitScreen()
	{
		_quitButton.onClick.RemoveAllListeners();

		base.ExitScreen();
	}

    #endregion

    #region Callback Functions

    /// <summary>
    /// As in the version popup, the exit event can fire more than once per close.
    /// </summary>
    protected override void HandleCloseButtonPressed()
    {
        OnExitOutdatedConnectionTypeWarningPopup();      // Ensure the event gets invoked.

        base.HandleCloseButtonPressed();
    }

    protected override void HandleGeneralOutroComplete()
    {
        OnExitOutdatedConnectionTypeWarningPopup();      // Ensure the event gets invoked.

        base.HandleGeneralOutroComplete();
    }

    protected override void DoOutroAnimation(bool velocityBased = false, bool animateUpward = false)
    {
        OnExitOutdatedConnectionTypeWarningPopup();      // Ensure the event gets invoked.

        base.DoOutroAnimation(velocityBased, animateUpward);
    }
    #endregion
}
