/*
 * Asks the user to confirm a pending disconnect, shown as a sliding popup. SetUpPopup starts a
 * pending disconnect on SOLBEZO, puts the device name into the description, and listens for
 * SOLBEZO's manual-disconnect event, which it passes on through OnDisconnected. Each of the three
 * user dismissals sets _cancelingOut. After removing both listeners, ExitScreen cancels the
 * pending disconnect only when the user backed out.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIAirplayDisconnectPopup : UISlidingPopup
{
    /// <summary>
    /// The empty default delegate lets HandleManualDisconnect invoke this without a null check
    /// while nobody has subscribed.
    /// </summary>
    public Action OnDisconnected = delegate {};

    [SerializeField] protected Button _cancelButton = null;
    [SerializeField] protected TextMeshProUGUI _descriptionText = null;
    [SerializeField] protected string _deviceTypeString = "[device]";

    /// <summary>
    /// Set by a drag-out, the close button or a background tap; ExitScreen reads it to decide
    /// whether the pending disconnect is cancelled.
    /// </summary>
    protected bool _cancelingOut = false;

    public void SetUpPopup()
    {
        SOLBEZO.BeginPendingDisconnect();
        
        rectTransform.StretchToFillParent();

        // Used when SOLBEZOConfig has no instance.
        string deviceName = "device";

        if(SOLBEZOConfig.Singleton() != null)
        {
            deviceName = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetIntendedProductType()).deviceName;
        }

        // Replaces every occurrence of the placeholder. For example, "Disconnect this [device]?"
        // becomes "Disconnect this device?" when no config instance exists.
        _descriptionText.text = _descriptionText.text.Replace(_deviceTypeString, deviceName);

        // Both subscriptions are paired with removals in ExitScreen.
        SOLBEZO.OnManualDisconnect += HandleManualDisconnect;
        _cancelButton.onClick.AddListener(HandleCloseButtonPressed);
    }

    protected override void OnUserDragOutro()
    {
        _cancelingOut = true;
        base.OnUserDragOutro();
    }

    protected override void HandleCloseButtonPressed()
    {
        _cancelingOut = true;
        base.HandleCloseButtonPressed();
    }

    protected override void HandleBackgroundClicked(UnityEngine.EventSystems.PointerEventData eventData)
    {
        _cancelingOut = true;
        base.HandleBackgroundClicked(eventData);
    }

    protected void HandleManualDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole role, bool requestedfromOtherDevice)
    {
        OnDisconnected();
    }

    public override void ExitScreen()
    {
        SOLBEZO.OnManualDisconnect -= HandleManualDisconnect;
        _cancelButton.onClick.RemoveListener(HandleCloseButtonPressed);
        
        // Only a user dismissal cancels; an exit for any other reason leaves the pending
        // disconnect in place.
        if(_cancelingOut)
        {
            SOLBEZO.CancelPendingDisconnect();
        }
        base.ExitScreen();
    }
}
