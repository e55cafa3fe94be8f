/*
 * Reconnecting popup for Wi-Fi or Bluetooth devices that, after base setup, names the device being
 * searched for and shows its product icon.
 */
using System;
using DG.Tweening;
using HelperAttributes;
using TMPro;
using UnityEngine;

public class UIReconnectingPopupWifiBluetooth : UIReconnectingPopup
{
    [Header("References")]
    [SerializeField] protected TextMeshProUGUI _findingDeviceNameText;
    [SerializeField] protected UnityEngine.UI.Image _deviceIcon;

    [Header("Config")]
    [SerializeField] protected string _findingDeviceNamePrefix = "Trying to find";

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        
        // Trimming and then adding one space gives exactly one separator, e.g. "Trying to find "
        // plus "Device A" becomes "Trying to find Device A".
        _findingDeviceNamePrefix = _findingDeviceNamePrefix.Trim();
        _findingDeviceNameText.text = _findingDeviceNamePrefix + " " + _targetDeviceOption.deviceDisplayName;
        _deviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(_targetDeviceOption.productType).deviceIcon;
    }
}
