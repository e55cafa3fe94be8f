/*
 * Guesser-side slideout: it reports the Display device role and starts Disabled, without a forced
 * open, on Android product categories. Otherwise it takes the starting state from the helper for
 * that role.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PackSelectPushNotificationSlideout_Guesser : PackSelectPushNotificationSlideout
{
    #region Protected Fields
    [SerializeField] protected TextMeshProUGUI _otherDeviceName;
    [SerializeField] protected Image _otherDeviceIcon;
    #endregion // Protected Fields

    #region Protected Methods
    protected override SOLBEZODeviceRole GetDeviceRole() { return SOLBEZODeviceRole.Display; }

    protected override State DetermineInitializationState(out bool shouldForceOpenAnimation)
    {
        shouldForceOpenAnimation = false;

        if (SOLBEZO.IsAndroid(SOLBEZO.productCategory))
        {
            return State.Disabled;
        }

        return PackSelectPushNotificationSlideoutHelper.GetCurrentIntendedState(GetDeviceRole());
    }
    #endregion // Protected Methods

    #region Init
    public override void Init(SOLBEZODisplayType displayType)
    {
        base.Init(displayType);
        // The Secondary display shows this device's name and the icon of the intended product
        // type. Primary shows the name and product icon of the connected device option.
        if (displayType == SOLBEZODisplayType.Secondary)
        {
            _otherDeviceName.text = DeviceHelper.GetDeviceName();
            _otherDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetIntendedProductType()).deviceIcon;
        }
        else
        {
            _otherDeviceName.text = SOLBEZO.GetConnectedDeviceOption().deviceDisplayName;
            _otherDeviceIcon.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetConnectedDeviceOption().productType).deviceIcon;
        }
    }
    #endregion // Init
}
