/*
 * When its object starts, it reports an analytics screen-entered event for the page type set in
 * the Inspector. A fixed mapping covers six device page types; any other type logs an error and
 * sends nothing.
 */
using UnityEngine;

public class ConnectionPageEnterScreenSender : RectTransformBehaviour
{
    /// <summary>
    /// This is set per instance in the Inspector. Left at None, Start takes the error path instead
    /// of sending.
    /// </summary>
    [SerializeField]
    protected ConnectionPageType _connectionPageType = ConnectionPageType.None;

    /*  ANALYTICS
        Here we want to send contextually appropriate screen names to AnalyticsManager
        They are a subset of ConnectionPages managed by the ConnectionPageManager.

        ConnectionPage -> ScreenName

        DeviceAppleTV -> deviceAppleTVScreen
        DeviceComputer -> deviceMacScreen
        DevicePhone -> devicePhoneScreen
        DeviceAirplay -> deviceAirplayScreen
        DeviceChromecast -> deviceChromecastScreen
        DeviceXfinity -> deviceX1Screen
    */

    void Start()
    {
        // This is only a starting value. A successful lookup overwrites it, and after a failed
        // lookup it is never sent.
        AnalyticsManager.ScreenName screenName = AnalyticsManager.ScreenName.ftueLaunchScreen;

        if (GetScreenNameFromPageType(_connectionPageType, ref screenName))
        {
            AnalyticsManager.Singleton().EnterScreen(screenName, SOLBEZODeviceRole.Input.ToString(), false);
        }
        else
        {
            Debug.LogErrorFormat("This class does not allow getting a screen name for page '{0}'. Not sending EnterScreen event.", _connectionPageType);
        }
    }

    /// <summary>
    /// Returns true and writes screenName through the ref parameter for the six device types. For
    /// every other type, None included, the switch has no matching case, screenName is left as
    /// passed in, and false is returned.
    /// </summary>
    protected bool GetScreenNameFromPageType(ConnectionPageType pageType, ref AnalyticsManager.ScreenName screenName)
    {
        bool success = false;

        switch (pageType)
        {
            case ConnectionPageType.DeviceAppleTV:
                screenName = AnalyticsManager.ScreenName.deviceAppleTVScreen;
                success = true;
                break;
            case ConnectionPageType.DeviceComputer:
                screenName = AnalyticsManager.ScreenName.deviceMacScreen;
                success = true;
                break;
            case ConnectionPageType.DevicePhone:
                screenName = AnalyticsManager.ScreenName.devicePhoneScreen;
                success = true;
                break;
            case ConnectionPageType.DeviceAirplay:
                screenName = AnalyticsManager.ScreenName.deviceAirplayScreen;
                success = true;
                break;
            case ConnectionPageType.DeviceChromecast:
                screenName = AnalyticsManager.ScreenName.deviceChromecastScreen;
                success = true;
                break;
            case ConnectionPageType.DeviceXfinity:
                screenName = AnalyticsManager.ScreenName.deviceX1Screen;
                success = true;
                break;
        }

        return success;
    }
}
