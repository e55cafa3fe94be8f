/*
 * Sets up the AppsFlyer SDK on Awake when the build settings enable it, and turns the first
 * conversion-data callback into a string array that other code can read. Awake makes this instance
 * the static singleton and subscribes HandleReceivedConversionData to the callbacks component
 * before calling AppsFlyer.init. The handler unsubscribes itself, so only the first payload is
 * kept. It then parses the payload, sets the received flag and raises OnDidReceiveConversionData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AppsFlyerManager : MonoBehaviour
{
    // Singleton
    private static AppsFlyerManager _singleton;

    // Android constants:
    private const string DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    private const string APP_ID = "YOUR_APP_ID";

    [Header("References")]
    [SerializeField] protected AppsFlyerTrackerCallbacks _appsFlyerTrackerCallbacks;

    protected bool _receivedConversionData;
    protected string[] _conversionData;

    /// <summary>
    /// Starts as an empty delegate, so the handler can invoke it without a null check.
    /// </summary>
    public Action OnDidReceiveConversionData = () => { };

    public static AppsFlyerManager Singleton()
    {
        // Returns null until an instance's Awake has run; a later Awake replaces the earlier
        // instance.
        return _singleton;
    }

    public bool receivedConversionData
    {
        get
        {
            return _receivedConversionData;
        }
    }

    public string[] conversionData
    {
        get
        {
            return _conversionData;
        }
    }

    void Awake()
    {
        _singleton = this;

        bool appsFlyerEnabled = AppsFlyerEnabled();
        
        if(appsFlyerEnabled)
        {
            AppsFlyer.setAppsFlyerKey(DEV_KEY);
            AppsFlyer.setIsDebug(LorriNorBuildSettings.Singleton().appsFlyerDebugLoggingEnabled);
            _appsFlyerTrackerCallbacks.OnReceivedConversionData += HandleReceivedConversionData;


            // These last two set-up values, iOS app id and the GCM/FCM for uninstall tracking, are not needed if you don't use iOS and you don't use the AppsFlyer's uninstall tracking
            AppsFlyer.setAppID (APP_ID);
            AppsFlyer.init(DEV_KEY,"AppsFlyerTrackerCallbacks");
            AppsFlyer.setGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");
        }
    }

    public void HandleReceivedConversionData(string conversionData)
    {
        _appsFlyerTrackerCallbacks.OnReceivedConversionData -= HandleReceivedConversionData;
        
        string formattedConversionData = conversionData;

        // At most one leading and one trailing brace are removed. There is no JSON parsing.
        if(formattedConversionData.StartsWith("{"))
        {
            formattedConversionData = formattedConversionData.Remove(0, 1);
        }

        if(formattedConversionData.EndsWith("}"))
        {
            formattedConversionData = formattedConversionData.Remove(formattedConversionData.Length - 1, 1);
        }

        // Example: "{a:1,b:2}" becomes ["a:1", "b:2"]; any comma inside a value also splits it.
        _conversionData = formattedConversionData.Split(',');

        _receivedConversionData = true;
        OnDidReceiveConversionData();
    }

    public bool AppsFlyerEnabled()
    {
        return LorriNorBuildSettings.Singleton().appsFlyerEnabled;
    }

}
