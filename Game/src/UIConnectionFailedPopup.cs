/*
 * Shows a failed connection between this device and a chosen target. Init records the target and
 * failure type and sets both device icons; EnterScreen plays the failure sound and makes the
 * continue button close the popup; ExitScreen drops that button's listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Popup which informs the user that their connection has failed.
/// </summary>
public class UIConnectionFailedPopup : UISlidingPopup
{
    [Header("References")]
    [SerializeField]
    protected Button _continueButton = null;
    [SerializeField]
    protected TextMeshProUGUI _headerText = null;
    [SerializeField]
    protected TextMeshProUGUI _bodyText = null;
    [SerializeField]
    protected Image _myDeviceIcon = null;
    [SerializeField]
    protected Image _theirDeviceIcon = null;

    protected SOLBEZODiscoveredDeviceOption _failedTargetDeviceOption;
    protected SOLBEZONetworkError _failureType;

    /// <summary>
    /// Reads failedTargetDeviceOption.productType, so the option must not be null. The icons come
    /// from the config's product type info for this device's intended type and for the target's
    /// type.
    /// </summary>
    public virtual void Init(SOLBEZODiscoveredDeviceOption failedTargetDeviceOption, SOLBEZONetworkError failureType)
    {
        _failedTargetDeviceOption = failedTargetDeviceOption;
        _failureType = failureType;

        _myDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetIntendedProductType()).deviceIcon;
        _theirDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(_failedTargetDeviceOption.productType).deviceIcon;
    }

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        AudioManager.Singleton().nonGameplay.ConnectionFailed();
        _continueButton.onClick.AddListener(HandleCloseButtonPressed);
    }

    public override void ExitScreen()
    {
        // RemoveAllListeners clears the button, so the next EnterScreen starts again with a single
        // close handler.
        _continueButton.onClick.RemoveAllListeners();
        base.ExitScreen();
    }
}
