using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Feedback popup to inform the user of their connection state, instructing them to pair or informing them they've connected successfully, etc.
/// </summary>
public class UIConnectionFeedbackPopup : UIScalingPopup
{
    [Header("References")]
    [SerializeField]
    protected TextMeshProUGUI _deviceNameText = null;
    [SerializeField]
    protected Image _currentDeviceTypeImage = null;
    [SerializeField]
    protected Image _targetDeviceTypeImage = null;

    /// <summary>
    /// Either image or text may be unassigned and targetDevice may be null; each piece is set only
    /// when its inputs exist, and anything skipped keeps its prefab value.
    /// </summary>
    public void Init(SOLBEZODiscoveredDeviceOption targetDevice)
    {
        if (_deviceNameText != null && targetDevice != null)
        {
            _deviceNameText.text = targetDevice.deviceDisplayName;
        }
        if (_currentDeviceTypeImage != null)
        {
            _currentDeviceTypeImage.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetIntendedProductType()).deviceIcon;
        }
        if (_targetDeviceTypeImage != null && targetDevice != null)
        {
            _targetDeviceTypeImage.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(targetDevice.productType).deviceIcon;
        }
    }

    /// <summary>
    /// Plays the outro animation when the connection attempt fails.
    /// </summary>
    public void FailOut()
    {
        DoOutroAnimation();
    }
}
