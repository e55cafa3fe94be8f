/*
 * Turns AppsFlyer attribution data, given as an array of quoted key/value strings, into one
 * DeltaDNA "appsFlyerAttribution" game event and sends it. AppsFlyerAttribution splits each pair
 * and renames the key through GetAppsFlyerKeyAsDDNAKeyRoot and then GetAppsFlyerKeyAsDDNAKey. It
 * keeps only names in the supported list, converts a few values to bool, DateTime or float, and
 * then fills in required fields that were never received. Parsing problems go through
 * LogParsingError, and the offending pair is dropped rather than aborting the event. The two key
 * lists are built in the constructor, so an instance must be constructed before use.
 */
using DeltaDNA;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AppsFlyerToDDNAConverter
{
    /// <summary>
    /// Every DeltaDNA parameter name the event may carry; a converted key outside this list is
    /// logged and skipped.
    /// </summary>
    private List<string> _appsFlyerDDNAKeys;
    /// <summary>
    /// Keys from the supported list that may be absent from the event; any other supported key that
    /// was not received is sent as an empty string.
    /// </summary>
    private List<string> _optionalAppsFlyerDDNAKeys;
    /// <summary>
    /// Name under which parsing errors are reported to CrashlyticsManager.
    /// </summary>
    private const string APPS_FLYER_PARSING_EXCEPTION = "AppsFlyerParsingException";

    #region Constructor and Init methods

    public AppsFlyerToDDNAConverter()
    {
        _appsFlyerDDNAKeys = new List<string>
        {
            "acquisitionChannel",
            "acquisitionCost",
            "afAttrAdgroupID",
            "afAttrAdgroupName",
            "afAttrAdID",
            "afAttrAdsetID",
            "afAttrAdsetName",
            "afAttrAgency",
            "afAttrCampaign",
            "afAttrCampaignID",
            "afAttrClickID",
            "afAttrClickTime",
            "afAttrCostCurrency",
            "afAttrCostModel",
            "afAttrCostValue",
            "afAttrInstallTime",
            "afAttrIsFacebook",
            "afAttrMediaSource",
            "afAttrMessage",
            "afAttrSiteID",
            "afAttrStatus",
            "afAttrSub1",
            "afAttrSub2",
            "afAttrSub3",
            "afAttrSub4",
            "afAttrSub5",
            "shortLink"
        };

        _optionalAppsFlyerDDNAKeys = new List<string>
        {
            "afAttrStatus",
            "afAttrIsFacebook",
            "afAttrClickTime",
            "afAttrInstallTime",
            "acquisitionCost",
            "afAttrCostValue"
        };
    }
    #endregion Constructor and Init methods

    #region Methods
    public void AppsFlyerAttribution(string[] keyValuePairs)
    {
        GameEvent appsFlyerAttributionAnalytic = new GameEvent("appsFlyerAttribution");
        // Converted names already added to the event, checked after the loop to decide which
        // required fields still need defaults.
        List<string> keysParsed = new List<string>();
        // Splitting on quote, colon, quote turns a fully quoted pair such as "af_status":"Organic"
        // into "af_status and Organic", and the leftover quotes are stripped further down.
        string[] stringSeparators = new string[] {"\":\""};
        // Set only when a valid afAttrStatus value of ORGANIC is read; used after the loop to pick
        // the default for a missing acquisitionChannel.
        bool attributionWasOrganic = false;

        for (int i = 0; i < keyValuePairs.Length; i++)
        {
            string currentAppsFlyerKeyAndValue = keyValuePairs[i];
            string[] currentSplitKeyAndValue = currentAppsFlyerKeyAndValue.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            // Key-value pair split did not work as expected.
            if(currentSplitKeyAndValue.Length == 1)
            {
                // Fallback for unquoted values, e.g. "is_fb":false, where the quoted separator is
                // absent; splitting on every colon gives two parts only if neither the key nor the
                // value holds another colon.
                currentSplitKeyAndValue = currentSplitKeyAndValue[0].Split(':');
            }

            // Covers results with no parts or with more than two, such as an unquoted value
            // containing a colon; the pieces are logged one by one and the pair is skipped.
            if(currentSplitKeyAndValue.Length != 2)
            {
                string errorFound = string.Format("Key value pair parsing error! Should have split string into 2 strings, but actually split it into {0}.", currentSplitKeyAndValue.Length);
                for (int splitStringIndex = 0; splitStringIndex < currentSplitKeyAndValue.Length; splitStringIndex++)
                {
                    errorFound += string.Format("\nString {0}: {1}", splitStringIndex, currentSplitKeyAndValue[splitStringIndex]);
                }
                LogParsingError(errorFound);
            }
            else
            {
                // Remove extra quotation marks
                currentSplitKeyAndValue[0] = StringHelper.RemoveCharacter(currentSplitKeyAndValue[0], '"');
                // An empty quoted value such as "af_channel":"" splits into "af_channel and a lone
                // quote, so after this step the value is the empty string.
                currentSplitKeyAndValue[1] = StringHelper.RemoveCharacter(currentSplitKeyAndValue[1], '"');

                // This will convert the key to DDNA's format (midCase format)
                string ddnaKey = GetAppsFlyerKeyAsDDNAKey(currentSplitKeyAndValue[0]);

                // Unrecognised AppsFlyer keys convert to the empty root, which
                // GetAppsFlyerKeyAsDDNAKey returns unchanged, so they fail this check and only
                // produce the log line below.
                if (_appsFlyerDDNAKeys.Contains(ddnaKey))
                {
                    // Recorded before the value is parsed, so a key whose value fails to parse
                    // still counts as received and gets no empty-string default afterwards.
                    keysParsed.Add(ddnaKey);
                    // Need to parse some values to make sure they're the proper type for sending to DDNa
                    if (ddnaKey == "afAttrIsFacebook")
                    {
                        bool boolValue = false;
                        // bool.TryParse accepts only true or false, ignoring case and surrounding
                        // white space; any other text leaves the parameter out.
                        if (bool.TryParse(currentSplitKeyAndValue[1], out boolValue))
                        {
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, boolValue);
                        }
                        else
                        {
                            LogParsingError(string.Format("Could not successfully parse bool from the string {0} gotten from the key {1}", currentSplitKeyAndValue[1], ddnaKey));
                        }
                    }
                    else if (ddnaKey == "afAttrClickTime" || ddnaKey == "afAttrInstallTime")
                    {
                        DateTime dateTimeValue = DateTime.MinValue;
                        // Parsed with the device's current culture; on failure the parameter is
                        // left out of the event.
                        if (DateTime.TryParse(currentSplitKeyAndValue[1], out dateTimeValue))
                        {
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, dateTimeValue);
                        }
                        else
                        {
                            LogParsingError(string.Format("Could not successfully parse date time from the string {0} gotten from the key {1}", currentSplitKeyAndValue[1], ddnaKey));
                        }
                    }
                    else if (ddnaKey == "acquisitionCost" || ddnaKey == "afAttrCostValue")
                    {
                        float floatValue = 0;
                        // The invariant culture makes a value like 1.25 parse the same way
                        // whatever the device's locale.
                        if (float.TryParse(currentSplitKeyAndValue[1], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                        {
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, floatValue);
                        }
                        else
                        {
                            LogParsingError(string.Format("Could not successfully parse float from the string {0} gotten from the key {1}", currentSplitKeyAndValue[1], ddnaKey));
                        }
                    }
                    else if (ddnaKey == "acquisitionChannel") // This key is required to be in all event params
                    {
                        // An empty value still produces the parameter, set to NOT GIVEN, so this
                        // field is never blank when its pair is present.
                        if (currentSplitKeyAndValue[1] == string.Empty)
                        {
                            LogParsingError(string.Format("Missing REQUIRED field {0}. Adding and defaulting value to be NOT GIVEN.", ddnaKey));
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, "NOT GIVEN");
                        }
                        else
                        {
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, currentSplitKeyAndValue[1]);
                        }
                    }
                    else if (ddnaKey == "afAttrStatus") // This key is required to be in all event params
                    {
                        // Upper-casing lets Organic and Non-organic match; a value outside the two
                        // accepted forms is sent as ORGANIC without setting attributionWasOrganic.
                        string organicStatus = currentSplitKeyAndValue[1].ToUpper();
                        if (organicStatus == "ORGANIC" || organicStatus == "NON-ORGANIC")
                        {
                            attributionWasOrganic = (organicStatus == "ORGANIC");
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, organicStatus);
                        }
                        else
                        {
                            LogParsingError(string.Format("REQUIRED field {0} came with the value {1} which is not valid. Defaulting to ORGANIC", ddnaKey, organicStatus));
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, "ORGANIC");
                        }
                    }
                    else if (ddnaKey == "shortLink")
                    {
                        // An empty short link is left out, and because it is already in keysParsed
                        // the fill-in loop below does not add it either.
                        if (currentSplitKeyAndValue[1] != string.Empty)
                        {
                            appsFlyerAttributionAnalytic.AddParam(ddnaKey, currentSplitKeyAndValue[1]);
                        }
                    }
                    else
                    {
                        // Every other supported key is sent as the raw string.
                        appsFlyerAttributionAnalytic.AddParam(ddnaKey, currentSplitKeyAndValue[1]);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogFormat("AppsFlyer data with key {0} is not supported for sending to DeltaDNA.", ddnaKey);
                }
            }
        }

        // Always need to send this key for acquisitionChannel - fill it out with organic if the attribution was organic
        string acquisitionChannelKey = "acquisitionChannel";
        // Runs after the whole loop, so the organic flag reflects an afAttrStatus pair wherever it
        // appeared in the array; an organic install gets ORGANIC, anything else NOT GIVEN with a
        // logged error.
        if(!keysParsed.Contains(acquisitionChannelKey))
        {
            keysParsed.Add(acquisitionChannelKey);
            if (attributionWasOrganic)
            {
                appsFlyerAttributionAnalytic.AddParam(acquisitionChannelKey, "ORGANIC");
            }
            else
            {
                LogParsingError(string.Format("Missing REQUIRED field {0}. Adding and defaulting value to be NOT GIVEN.", acquisitionChannelKey));
                appsFlyerAttributionAnalytic.AddParam(acquisitionChannelKey, "NOT GIVEN");
            }
        }

        // Always need to send this key for afAttrStatus
        string afAttrStatusKey = "afAttrStatus";
        // This default comes after the acquisitionChannel default above, so when status is missing
        // that earlier check has already chosen NOT GIVEN.
        if (!keysParsed.Contains(afAttrStatusKey))
        {
            LogParsingError(string.Format("Missing REQUIRED field {0}. Adding and defaulting value to be ORGANIC.", afAttrStatusKey));
            keysParsed.Add(afAttrStatusKey);
            appsFlyerAttributionAnalytic.AddParam(afAttrStatusKey, "ORGANIC");
        }

        // Go through all remaining analytics we don't currently support and send up empty strings
        for(int i = 0; i < _appsFlyerDDNAKeys.Count; i++)
        {
            // Required keys never received are sent as empty strings, so each event carries the
            // full set of non-optional fields.
            string appsFlyerDDNAKey = _appsFlyerDDNAKeys[i];

            // See if the key is one we do not have yet and is not an optional key, meaning it should have been found
            if(!keysParsed.Contains(appsFlyerDDNAKey) && !_optionalAppsFlyerDDNAKeys.Contains(appsFlyerDDNAKey))
            {
                keysParsed.Add(afAttrStatusKey);
                appsFlyerAttributionAnalytic.AddParam(appsFlyerDDNAKey, string.Empty);
            }
        }
        // Sent once, after all pairs and defaults have been added.
        AnalyticsManager.SendGameEvent(appsFlyerAttributionAnalytic);
    }
    #endregion Methods

    #region Helper methods
    /// <summary>
    /// This method will convert all of AppsFlyers's keys to DeltaDNA-format
    /// </summary>
    public string GetAppsFlyerKeyAsDDNAKey(string ddnaKeyRoot)
    {
        // The AppsFlyer name is first mapped to a root such as Status and then prefixed, so
        // af_status becomes afAttrStatus.
        ddnaKeyRoot = GetAppsFlyerKeyAsDDNAKeyRoot(ddnaKeyRoot);

        // These are the only keys that do not require the 'afAttr' prefix
        // REMINDER: Everytime we send this event, we fill in all unimplemented keys with a empty strings. 'afAttrStatus' is required to be present in every event, but will not be included in this conversion. It will be set in AppsFlyerAttribution
        switch (ddnaKeyRoot)
        {
            // Roots listed here are already full DeltaDNA names; the empty root of an unrecognised
            // or ignored key also passes through unchanged, so it never becomes the bare prefix
            // afAttr.
            case "acquisitionChannel":
            case "acquisitionCost":
            case "shortLink":
            case "":
                return ddnaKeyRoot;
            default:
                // For example, the root ClickID gives afAttrClickID.
                return string.Format("afAttr{0}", ddnaKeyRoot);
        }
    }

    /// <summary>
    /// This method converts AppsFlyer's key values into ideally-DeltaDNA-formatted AppsFlyer keys.
    /// Ex. 'af_status' -> 'Status'
    /// </summary>
    public string GetAppsFlyerKeyAsDDNAKeyRoot(string appsFlyerKey)
    {
        // NOTE: These keys will then require the 'afAttr' to be preprended
        switch (appsFlyerKey)
        {
            // Matching is exact and case-sensitive; af_keywords and http_referrer map to the empty
            // root like unknown keys, but without the log line from the default branch.
            case "af_status":
                return "Status";
            case "af_message":
                return "Message";
            case "media_source":
                return "MediaSource";
            case "campaign":
                return "Campaign";
            case "clickid":
                return "ClickID";
            case "af_siteid":
                return "SiteID";
            case "af_sub1":
                return "Sub1";
            case "af_sub2":
                return "Sub2";
            case "af_sub3":
                return "Sub3";
            case "af_sub4":
                return "Sub4";
            case "af_sub5":
                return "Sub5";
            case "af_keywords":
                return "";
            case "click_time":
                return "ClickTime";
            case "install_time":
                return "InstallTime";
            case "agency":
                return "Agency";
            case "http_referrer":
                return "";
            case "is_fb":
                return "IsFacebook";
            case "ad":
                return "AdgroupName";
            case "ad_id":
                return "AdID";
            case "campaign_id":
                return "CampaignID";
            case "adset":
                return "AdsetName";
            case "adgroup":
                return "AdgroupName";
            case "adgroup_id":
                return "AdgroupID";
            case "adset_id":
                return "AdsetID";

            // These do not prepend "afAttr"
            case "af_channel":
                // af_channel and shortlink return complete DeltaDNA names, which
                // GetAppsFlyerKeyAsDDNAKey passes through without a prefix.
                return "acquisitionChannel";
            case "shortlink":
                return "shortLink";
            default:
                // Unknown keys are logged as information only, not reported as parsing errors.
                UnityEngine.Debug.LogFormat("Parser not currently handling the key '{0}'", appsFlyerKey);
                return "";
        }
    }

    /// <summary>
    /// Writes to both the Unity console and CrashlyticsManager under APPS_FLYER_PARSING_EXCEPTION;
    /// parsing carries on after each call.
    /// </summary>
    protected void LogParsingError(string error)
    {
        Debug.LogError(error);
        CrashlyticsManager.LogException(APPS_FLYER_PARSING_EXCEPTION, error);
    }
    #endregion Helper methods
}
