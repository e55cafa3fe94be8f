/*
 * Sets an image to the icon for either this device's intended product type or the connected
 * device's type, taking the plain or connected variant from config. When the connected device is
 * wanted but none is connected yet, setup waits on SOLBEZO.OnConnected and then reruns through the
 * parameterless overload, which reads the stored settings. The _setup flag makes the icon
 * assignment happen at most once, and OnDestroy drops the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceIcon : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _image;

    [Header("Settings")]
    [Tooltip("Show the device you're connected to, rather than your own device")]
    [SerializeField]
    protected bool _showConnectedDevice = false;
    [Tooltip("Use the version of the device icon that shows the device is connected")]
    [SerializeField]
    protected bool _useDeviceConnectedIcon = false;

    /// <summary>
    /// Set only after the icon has been assigned, so a call made while still waiting for a
    /// connection is not blocked later.
    /// </summary>
    protected bool _setup = false;
    protected bool _allowIconRotation = true;

    // Use this for initialization
    private void Start ()
    {
        SetupDeviceIcon();	
	}

    protected void SetupDeviceIcon()
    {
        SetupDeviceIcon(_showConnectedDevice, _useDeviceConnectedIcon, _allowIconRotation);
    }

    public void SetupDeviceIcon(bool showConnectedDevice, bool useDeviceConnectedIcon, bool allowIconRotation = true)
    {
        if (!_setup)
        {
            // The settings are kept before the wait check, so the retry after OnConnected uses
            // what the caller asked for.
            _showConnectedDevice = showConnectedDevice;
            _useDeviceConnectedIcon = useDeviceConnectedIcon;
            _allowIconRotation = allowIconRotation;

            if(showConnectedDevice && SOLBEZO.GetConnectedDeviceOption() == null)
            {
                SOLBEZO.OnConnected += HandleConnectedToDevice;
                return;
            }
            _setup = true;

            SOLBEZOProductType productType = SOLBEZOProductType.Unknown;
            if(_showConnectedDevice)
            {
                productType = SOLBEZO.GetConnectedDeviceOption().productType;
            }
            else
            {
                productType = SOLBEZO.GetIntendedProductType();
            }

            _image.sprite = GetIcon(productType);
            if(allowIconRotation)
                RotateIfNeeded(productType, _image);
        }
    }

    protected Sprite GetIcon(SOLBEZOProductType productType)
    {
        Sprite icon = null;

        if(_useDeviceConnectedIcon)
        {
            icon = SOLBEZOConfig.Singleton().GetProductTypeInfo(productType).deviceConnectedIcon;
        }
        else
        {
            icon = SOLBEZOConfig.Singleton().GetProductTypeInfo(productType).deviceIcon;
        }
        
        return icon;
    }

    protected void RotateIfNeeded(SOLBEZOProductType productType, Image image)
    {
        // Only plain phone or tablet icons can rotate; a connected-device icon stays upright
        // whatever the product type.
        if ( !_useDeviceConnectedIcon && SOLBEZOConfig.Singleton().IsProductTypePhoneOrTablet(productType) )
        {
            // The icon turns 90 degrees in two cases: when showing the connected device while the
            // primary screen flow's role is Input, or when showing this device while that role is
            // Display.
            if ( (_showConnectedDevice && ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Input) || (!_showConnectedDevice && ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Display))
            {
                image.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
            }
        }
    }

    protected void HandleConnectedToDevice(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption)
    {
        // Unsubscribing first keeps this handler from running again on later connections.
        SOLBEZO.OnConnected -= HandleConnectedToDevice;
        SetupDeviceIcon();
    }

    void OnDestroy()
    {
        // Removes the handler so that a connection made after destruction does not call into this
        // object.
        SOLBEZO.OnConnected -= HandleConnectedToDevice;
    }
}
