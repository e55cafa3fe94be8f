/*
 * Keeps cross-session flags in a serializable GlobalData and exposes them through
 * GlobalDataManager, which loads one instance in Init and writes it back through
 * GlobalDataSerializer after each change. GlobalData holds the last-played time, the heart badge
 * and feedback popup flags, and push notification slideout and opt-in state, with plain getters
 * and setters; the manager's Serialize methods change fields and save in one call. The manager
 * also keeps per-session values that are never written out, and Singleton returns null until Init
 * runs and again after Deinitialize.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GlobalData
{
    [SerializeField]
    protected DateTime _lastPlayedTimestamp;
    [SerializeField]
    protected bool _heartBadgeWasEnabled;
    [SerializeField]
    protected bool _heartBadgeCleared;
    [SerializeField]
    protected bool _hasResolvedFeedbackRequestPopup;

    /// <summary>
    /// Starts at -1 when built through a constructor; BinaryFormatter restores the stored value
    /// without running this initializer.
    /// </summary>
    [SerializeField]
    protected int _lastGeneratedPlayerID = -1;

    [SerializeField]
    protected PackSelectPushNotificationSlideout.State _packSelectPushNotificationSlideoutState;
    [SerializeField]
    protected bool _packSelectPushNotificationSlideoutForcedOpen;
    [SerializeField]
    protected bool _showedFirstPushNotificationOptInOnAppLaunch;
    [SerializeField]
    protected bool _showedSecondPushNotificationOptInOnAppLaunch;
    [SerializeField]
    protected int _gameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown;

    /// <summary>
    /// Used when only the last-played time can be restored, as on tvOS, so every other field starts
    /// at its default.
    /// </summary>
    public GlobalData(DateTime lastPlayedTimestamp)
    {
        _lastPlayedTimestamp = lastPlayedTimestamp;
    }

    public GlobalData() { }

    public DateTime lastPlayedTimestamp { get { return _lastPlayedTimestamp; } }
    public bool heartBadgeWasEnabled { get { return _heartBadgeWasEnabled; } }
    public bool heartBadgeCleared { get { return _heartBadgeCleared; } }
    public bool hasResolvedFeedbackRequestPopup { get { return _hasResolvedFeedbackRequestPopup; } }

    public PackSelectPushNotificationSlideout.State packSelectPushNotificationSlideoutState { get { return _packSelectPushNotificationSlideoutState; } }
    public bool packSelectPushNotificationSlideoutForcedOpen { get { return _packSelectPushNotificationSlideoutForcedOpen; } }

    public bool showedFirstPushNotificationOptInOnAppLaunch { get { return _showedFirstPushNotificationOptInOnAppLaunch; } }
    public bool showedSecondPushNotificationOptInOnAppLaunch { get { return _showedSecondPushNotificationOptInOnAppLaunch; } }
    public int gameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown { get { return _gameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown; } }

    public DateTime SaveCurrentTime()
    {
        // The time is stored in UTC, and this is the value later passed to
        // TemporarySaveDataTimeComparisonHelper.ShouldErase.
        _lastPlayedTimestamp = DateTime.UtcNow;
        return _lastPlayedTimestamp;
    }

    public bool CompareCurrentTimeToErasureTime()
    {
        // When erasure is due, saved players are cleared for both Casual and Competitive modes;
        // the timestamp itself is left unchanged here.
        bool shouldEraseSaveData = TemporarySaveDataTimeComparisonHelper.ShouldErase(_lastPlayedTimestamp);

        if (shouldEraseSaveData)
        {
            PlayerDataManager.Singleton().ClearAllPlayers(GameMode.Casual, false, true);
            PlayerDataManager.Singleton().ClearAllPlayers(GameMode.Competitive, false, true);
        }

        return shouldEraseSaveData;
    }

    public void SetLastGeneratedPlayerID(int playerID) { _lastGeneratedPlayerID = playerID; }

    public void SetHeartBadgeWasEnabled(bool value) { _heartBadgeWasEnabled = value; }
    public void SetHeartBadgeCleared(bool value) { _heartBadgeCleared = value; }
    public void SetHasResolvedFeedbackRequestPopup(bool value) { _hasResolvedFeedbackRequestPopup = value; }

    // Returns true if the Heart badge was active last round, but the user hasn't visited the screen the badge links to
    public bool HeartBadgeCurrentlyActive() { return _heartBadgeWasEnabled && !_heartBadgeCleared; }

    public void SetPackSelectPushNotificationSlideoutState(PackSelectPushNotificationSlideout.State state) { _packSelectPushNotificationSlideoutState = state; }
    public void SetPackSelectPushNotificationSlideoutForcedOpen(bool forcedOpen) { _packSelectPushNotificationSlideoutForcedOpen = forcedOpen; }

    public void SetShowedFirstPushNotificationOptInOnAppLaunch(bool showed) { _showedFirstPushNotificationOptInOnAppLaunch = showed; }
    public void SetGameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown(int totalGameIdCount) { _gameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown = totalGameIdCount; }
    public void SetShowedSecondPushNotificationOptInOnAppLaunch(bool showed) { _showedSecondPushNotificationOptInOnAppLaunch = showed; }
}

public class GlobalDataManager
{
    protected GlobalData _globalData;
    protected int _roundsCompletedThisSession = 0;
    protected bool _hasSeenPackSelectAfterConnecting = false;

    protected static GlobalDataManager _singleton;

    public GlobalData globalData { get { return _globalData; } }
    public int roundsCompletedThisSession { get { return _roundsCompletedThisSession; } }
    public bool hasSeenPackSelectAfterConnecting { get { return _hasSeenPackSelectAfterConnecting; } }

    /// <summary>
    /// The singleton is set before loading, and a missing or unreadable file gives null from the
    /// serializer, which is replaced by a fresh GlobalData whose last-played time is
    /// DateTime.MinValue.
    /// </summary>
    public void Init()
    {
        _singleton = this;

        _globalData = GlobalDataSerializer.DeserializeGlobalData();
        if (_globalData == null)
        {
            _globalData = new GlobalData();
        }
    }

    public void Deinitialize()
    {
        if (_singleton == this)
        {
            _singleton = null;
        }
    }

    /// <summary>
    /// The erasure check must come first, because SerializeCurrentTime overwrites the last-played
    /// time that the check is judged against.
    /// </summary>
    public void CompareCurrentTimeToErasureTime()
    {
        _globalData.CompareCurrentTimeToErasureTime(); // intentionally discarding the result--it either will erase the save data or do nothing
        SerializeCurrentTime();
    }

    public void SerializeCurrentTime()
    {
        // Nothing is stamped or written while the network layer is inactive.
        if (SOLBEZO.IsNetworkLayerActive())
        {
            _globalData.SaveCurrentTime();
            GlobalDataSerializer.SerializeGlobalData(_globalData);
        }
    }

    public void SerializeHeartBadgeEnabled(bool guesser)
    {
        // Only typer-capable devices record the badge; a call with guesser false also marks the
        // feedback popup resolved, while guesser true leaves that flag as it was.
        if (SOLBEZO.IsTyperCapable())
        {
            _globalData.SetHeartBadgeWasEnabled(true);

            if (!guesser)
            {
                _globalData.SetHasResolvedFeedbackRequestPopup(true);
            }

            GlobalDataSerializer.SerializeGlobalData(_globalData);
        }
    }

    public void SerializeHeartBadgeCleared()
    {
        // The cleared flag is set only after the badge was enabled, which turns
        // HeartBadgeCurrentlyActive false.
        if (_globalData.heartBadgeWasEnabled)
        {
            _globalData.SetHeartBadgeCleared(true);
            GlobalDataSerializer.SerializeGlobalData(_globalData);
        }
    }

    public void IncrementRoundsPlayed()
    {
        // Held only in memory, so it starts at zero for each new manager.
        _roundsCompletedThisSession++;
    }

    public void SerializePushNotificationSlideoutState(PackSelectPushNotificationSlideout.State state)
    {
        _globalData.SetPackSelectPushNotificationSlideoutState(state);
        // On tvOS the serializer keeps only the last-played time, so this and the other flags are
        // not kept there.
        GlobalDataSerializer.SerializeGlobalData(_globalData);
    }

    public void SerializePushNotificationSlideoutForcedOpen()
    {
        // Forcing it open also sets the state to Open, so both fields are saved in one write.
        _globalData.SetPackSelectPushNotificationSlideoutState(PackSelectPushNotificationSlideout.State.Open);
        _globalData.SetPackSelectPushNotificationSlideoutForcedOpen(true);
        GlobalDataSerializer.SerializeGlobalData(_globalData);
    }

    public void SerializeShowedFirstPushNotificationOptInOnAppLaunch(int totalGameIdCount)
    {
        _globalData.SetShowedFirstPushNotificationOptInOnAppLaunch(true);
        // Stores the total game ID count at the moment the first opt-in was shown, alongside the
        // shown flag.
        _globalData.SetGameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown(totalGameIdCount);
        GlobalDataSerializer.SerializeGlobalData(_globalData);
    }

    public void SerializeShowedSecondPushNotificationOptInOnAppLaunch()
    {
        _globalData.SetShowedSecondPushNotificationOptInOnAppLaunch(true);
        GlobalDataSerializer.SerializeGlobalData(_globalData);
    }

    public void SetHasSeenPackSelectAfterConnecting(bool value) { _hasSeenPackSelectAfterConnecting = value; }

    public static GlobalDataManager Singleton() { return _singleton; }
}
