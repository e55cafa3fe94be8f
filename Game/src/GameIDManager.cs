/*
 * Keeps the current game ID in memory and in a string player pref, generates a new one on demand,
 * and clears it once the player has been inactive longer than a configured number of minutes. Init
 * must run first: it registers the singleton, subscribes to both disconnect events and loads the
 * saved ID. Each disconnect records the current time through GlobalDataManager, and the expiry
 * checks compare GlobalDataManager's last-played timestamp against the inactivity window.
 */
using UnityEngine;


public class GameIDManager
{
	#region Class Variables
    protected string _gameID;
    protected static GameIDManager _singleton;
	#endregion Class Variable

    #region Constructor/init methods
    public GameIDManager() { }

    public void Init()
    {
        _singleton = this;

        SOLBEZO.OnUnexpectedDisconnect += HandleGameUnexpectedDisconnected;
        SOLBEZO.OnManualDisconnect += HandleGameManualDisconnected;

        _gameID = GeneralConfig.Singleton().GetStringPrefInfo(GeneralConfig.EmojiCharadesStringPref.GameID).LoadValue();
        LogGameIDInfo(string.Format("Attempted to load Game ID from player prefs. Value was '{0}'", _gameID));
    }
    #endregion Constructor/init methods

    #region GameID methods
    protected void ClearGameID()
    {
        SetGameID(string.Empty);
    }

    /// <summary>
    /// Sets the game string which could be for example, 1238974634234.
    /// </summary>
    public void SetGameID(string newGameID, bool sendToAnalytics = false, bool chosenGameIDIsFresh = false)
    {
        LogGameIDInfo(string.Format("Setting Game ID to {0}", newGameID));
        if (sendToAnalytics)
        {
            // Analytics hear about the ID only when asked to and either the ID differs from the
            // current one and is not empty, or the caller marks it fresh; clearing to empty is
            // therefore never reported.
            if ((newGameID != _gameID && !string.IsNullOrEmpty(newGameID)) || chosenGameIDIsFresh)
            {
                AnalyticsManager.Singleton().NewGameID(newGameID);
            }
        }
        _gameID = newGameID;
        // Persisted on every call, including when the ID is cleared to an empty string.
        GeneralConfig.Singleton().GetStringPrefInfo(GeneralConfig.EmojiCharadesStringPref.GameID).SetValue(_gameID);
    }

    public bool GameIDHasExpired()
    {
        System.DateTime lastPlayedTime = GlobalDataManager.Singleton().globalData.lastPlayedTimestamp;
        // The cutoff is now minus the inactivity duration in minutes; with a 30 minute duration, a
        // last play 45 minutes ago lies before the cutoff, so the ID has expired.
        System.DateTime currentTime = System.DateTime.UtcNow.AddMinutes(-GeneralConfig.Singleton().gameIDErasure_InactivityDuration);

        bool needsToBeCleared = lastPlayedTime < currentTime;
        LogGameIDInfo(string.Format("Checking if Game ID needs to be cleared. Last played: {0}\nCurrent time: {1}\nNeeds to be cleared: {2}", lastPlayedTime, System.DateTime.UtcNow, needsToBeCleared));
        return needsToBeCleared;
    }

    public float GetSecondsTillExpiration()
    {
        System.DateTime lastPlayedTime = GlobalDataManager.Singleton().globalData.lastPlayedTimestamp;
        System.DateTime expirationCutoff = System.DateTime.UtcNow.AddMinutes(-GeneralConfig.Singleton().gameIDErasure_InactivityDuration);

        // Equals last played plus the duration minus now: a last play 10 minutes ago with a 30
        // minute duration gives 1200 seconds; fractions are floored and past expiries are clamped
        // to zero.
        float secondsTillExpiration = Mathf.Floor((float)(lastPlayedTime - expirationCutoff).TotalSeconds);
        if (secondsTillExpiration < 0f)
        {
            secondsTillExpiration = 0f;
        }
        return secondsTillExpiration;
    }

    /// <summary>
    /// If generateNewIDIfEmpty is passed with true, an ID will be generated for use if no ID is stored.
    /// </summary>
    public string GetGameID(bool generateNewIDIfEmpty = false)
    {
        string gameIDSearchProgressMessage = "Getting Game ID... ";
        string gameIDToReturn = string.Empty;
        if (generateNewIDIfEmpty)
        {
            // Only an exactly empty ID triggers generation; a null ID is returned as it is.
            if(_gameID == string.Empty)
            {
                gameIDSearchProgressMessage += "Game ID is empty, generating new one.";
                LogGameIDInfo(gameIDSearchProgressMessage);
                gameIDToReturn = GenerateNewGameID();
            }
            else
            {
                gameIDSearchProgressMessage += string.Format("Found it! Game ID: {0}", _gameID);
                LogGameIDInfo(gameIDSearchProgressMessage);
                gameIDToReturn = _gameID;
            }
        }
        else
        {
            // Without the flag the stored value is returned unchanged, possibly empty.
            gameIDToReturn = _gameID;
        }
        return gameIDToReturn;
    }

    public bool ClearGameIDIfExpired()
    {
        // Clears through SetGameID without analytics, so the empty ID is also written to the pref.
        bool idHasExpired = GameIDHasExpired();
        if (idHasExpired)
        {
            ClearGameID();
        }
        return idHasExpired;
    }

    /// <summary>
    /// Currently using the current time in ticks to seed a random number generator, then taking the system identifier to make sure we won't
    /// end up with the same game ID across iPhones.
    /// </summary>
    public string GenerateNewGameID()
    {
        // Save the original seed so we can restore it after using it
        Random.State originalRandomState = Random.state;

        // Seed the ticks off of the current time
        Random.InitState((int)System.DateTime.UtcNow.ToBinary());

        // Randomize the time stamp seed
        string timestampSeedResult = string.Empty;
        // The digit count comes from GeneralConfig; the digits are then followed by the device
        // identifier with its hyphens removed.
        for (int i = 0; i < GeneralConfig.Singleton().numDigitsForTimestampSeedResult; i++)
        {
            string randomSeed = Random.Range(0, 9).ToString();
            timestampSeedResult += randomSeed;
        }


        string deviceIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        string deviceIdentifierWithoutHyphens = deviceIdentifier.Replace("-", "");

        // Set the game ID to the time stamp, but no analytics since we will manually send game info when we need to
        SetGameID(timestampSeedResult + deviceIdentifierWithoutHyphens);
        // Unity's Random is shared global state; restoring it after SetGameID keeps other users of
        // Random on their own sequence.
        Random.state = originalRandomState;

        // The time stamp is read again for the log, so the value shown can differ from the one
        // used as the seed.
        string finalResultMessage = string.Format("Generated new Game ID: {0}\nTIME STAMP SEED RESULT: {1}\nDEVICE ID W/O HYPHENS: {2}\nTIME STAMP: {3}\nDEVICE IDENTIFIER: {4}",
                                                  _gameID, timestampSeedResult, deviceIdentifierWithoutHyphens, System.DateTime.UtcNow.ToBinary(), UnityEngine.SystemInfo.deviceUniqueIdentifier);
        LogGameIDInfo(finalResultMessage);
        return _gameID;
    }
    #endregion GameID methods

    #region Event Handler Methods
    protected void HandleGameUnexpectedDisconnected(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? lastDeviceRole)
    {
        // Both kinds of disconnect save the current time through GlobalDataManager; the handlers
        // ignore their arguments.
        GlobalDataManager.Singleton().SerializeCurrentTime();
    }

    protected void HandleGameManualDisconnected(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole lastDeviceRole, bool requestedfromOtherDevice)
    {
        GlobalDataManager.Singleton().SerializeCurrentTime();
    }
    #endregion Event Handler Methods

    #region Getters/setters
    public void LogGameIDInfo(string info)
    {
        // Logging is gated by a debug flag, so these messages appear only when DebugConfig enables
        // them.
        if(DebugConfig.Singleton().GetLogGameIDInfo())
        {
            UnityEngine.Debug.Log(info);
        }
    }

    public static GameIDManager Singleton() { return _singleton; }
    #endregion Getters/setters
}
