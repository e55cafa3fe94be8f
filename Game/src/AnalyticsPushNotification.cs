using System.Collections.Generic;
using DeltaDNA.MiniJSON;


/// <summary>
/// Wraps a push notification payload, records whether the app was launched from it, and lets it be
/// marked processed once handled.
/// </summary>
[System.Serializable]
public class AnalyticsPushNotification
{
    #region CLASS_VARIABLES
    protected Dictionary<string, object> _payload;
    protected bool _processed;
    protected bool _launchedWithNotification;
    #endregion CLASS_VARIABLES

    #region CONSTRUCTOR
    public AnalyticsPushNotification(string payload, bool launchedWithNotification)
    {
        // If the payload is empty/null, make a new dictionary
        // The framework assigns empty dictionaries when a notification is opened from the phone's notification tray, but is null if the user opens via a push notification for (obvious) reasons
        // You will get an empty payload when a notification is pressed when the app client has never been opened before, but is still in the phone's notification tray. When the user opens the app client after that, now you will get a valid empty payload from the aforementioned cache
        if (string.IsNullOrEmpty(payload))
        {
            _payload = new Dictionary<string, object>();
        }
        else
        {
            // If the JSON is not an object, the cast yields null and GetPayloadValue will then
            // throw.
            _payload = Json.Deserialize(payload) as Dictionary<string, object>;
        }

        _launchedWithNotification = launchedWithNotification;
        _processed = false;
    }

    public AnalyticsPushNotification(Dictionary<string, object> payload, bool launchedWithNotification)
    {
        // The dictionary is kept by reference, not copied, so later changes by the caller show
        // through here.
        _payload = payload;
        _launchedWithNotification = launchedWithNotification;
        _processed = false;
    }
    #endregion CONSTRUCTOR

    #region GETTERS_SETTERS
    public bool processed { get { return _processed; } }
    public bool launchedWithNotification { get { return _launchedWithNotification; } }
    #endregion GETTERS_SETTERS

    #region CLASS_METHODS
    public object GetPayloadValue(string key)
    {
        // Returns null both for a missing key and for a key whose value is null; callers cannot
        // tell these apart.
        if (_payload.ContainsKey(key))
        {
            return _payload[key];
        }
        return null;
    }

    public void MarkAsProcessed()
    {
        _processed = true;
    }
    #endregion CLASS_METHODS
}
