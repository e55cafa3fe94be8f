// Stand-in for AppsFlyer and AppsFlyerTrackerCallbacks (AppsFlyer legacy Unity SDK): calls are kept in StandIn.AnalyticsLog.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private static string _devKey;
    private static string _appId;
    private static bool _debug;
    private static bool _started;

    public static void setAppsFlyerKey(string key)
    {
        _devKey = key;
    }

    public static void setAppID(string appId)
    {
        _appId = appId;
    }

    public static void setIsDebug(bool debug)
    {
        _debug = debug;
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
    }

    // Starts tracking; on a later frame the attribution answer reaches the callbacks object named here.
    // Nothing attributes this install to a campaign, so the answer is an organic install.
    public static void init(string devKey, string callbackObjectName)
    {
        _devKey = devKey;
        _started = true;
        StandIn.AnalyticsLog.Add("AppsFlyer", "init", new Dictionary<string, object> { { "devKey", _devKey }, { "appID", _appId }, { "debug", _debug } });
        StandIn.Later.Run(() =>
        {
            GameObject target = GameObject.Find(callbackObjectName);
            AppsFlyerTrackerCallbacks callbacks = target != null ? target.GetComponent<AppsFlyerTrackerCallbacks>() : UnityEngine.Object.FindObjectOfType<AppsFlyerTrackerCallbacks>();
            if (callbacks != null)
            {
                callbacks.didReceiveConversionData("{\"af_status\":\"Organic\",\"af_message\":\"organic install\"}");
            }
        });
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        if (!_started)
        {
            return;
        }
        Dictionary<string, object> values = new Dictionary<string, object>();
        foreach (KeyValuePair<string, string> pair in eventValues)
        {
            values[pair.Key] = pair.Value;
        }
        StandIn.AnalyticsLog.Add("AppsFlyer", eventName, values);
    }
}

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public event Action<string> OnReceivedConversionData;

    // The SDK's message with the install's attribution data (JSON text).
    internal void didReceiveConversionData(string conversionData)
    {
        if (OnReceivedConversionData != null)
        {
            OnReceivedConversionData(conversionData);
        }
    }
}
