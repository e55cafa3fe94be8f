/*
 * Gathers app-wide settings and stored preferences on one scene component, reached through a
 * static accessor set in Awake. The three enums name the boolean, string and device-permission
 * preferences. Each Get...Info method maps an enum value to its serialized preference object,
 * logging an error and returning null when no case matches. The remaining fields are
 * inspector-tuned values for keyboard layout, pack-select scrolling, save-data erasure, screen
 * resolutions, ID generation and emoji loading. They are read directly or through read-only
 * properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralConfig : MonoBehaviour
{
    /// <summary>
    /// Each value needs a matching case in GetBoolPrefInfo, otherwise that method logs an error and
    /// returns null for it.
    /// </summary>
    public enum EmojiCharadesBoolPref
    {
        MusicEnabledToggle,
        SfxEnabledToggle,
        TutorialVideoWatched,
        OptedIntoNewPackNotifications,
        HasReachedDeviceHome,
        GiphyEnabledToggle,
        ComcastX1HasWatchedTutorial,
    }

    /// <summary>
    /// Each value needs a matching case in GetStringPrefInfo, otherwise that method returns null
    /// for it.
    /// </summary>
    public enum EmojiCharadesStringPref
    {
        GameID,
        TVOSLastPlayedTime,
    }

    // Permissions:
    public enum NativeDevicePermissionPref
    {
        /// <summary>
        /// These values are mapped by GetNativeDeviceBoolInfo.
        /// </summary>
        HasCheckedCameraPermission,
        CanUseCamera,
    }

    [Header( "Forced Culture Region" )]
    public CultureRegion forcedCultureRegion;
    public PlayerPrefInt savedCultureRegionPref;

    [Header( "Keyboard" )]
    public bool horizontalKeyboard = false;
    public bool keyboardSnakePatternA = false;
    public bool keyboardSnakePatternB = false;

    [Header( "Player Preferences" )]
    [SerializeField] protected PlayerPrefBool _musicEnabledPref;
    [SerializeField] protected PlayerPrefBool _sfxEnabledPref;
    [SerializeField] protected PlayerPrefBool _tutorialVideoWatchedPref; // If we finish this tutorial, set this to true.
    [SerializeField] protected PlayerPrefBool _optedIntoNewPackNotificationsPref;
    [SerializeField] protected PlayerPrefBool _hasReachedDeviceHomePref;
    [SerializeField] protected PlayerPrefBool _giphyEnabledPref;
    [SerializeField] protected PlayerPrefBool _comcastX1HasWatchedTutorial;

    [SerializeField] protected PlayerPrefString _gameIDPref;
    [SerializeField] protected PlayerPrefString _tvOSLastPlayedTime;

    [Header( "Native Device Permission Preferences" ), SerializeField] public PlayerPrefBool __hasCheckedCameraPermission;
    [SerializeField] public PlayerPrefBool _canUseCamera;

    [Header( "Trivia Packs" )]
    public int funFactCharLimit = 160;

    [Header( "Favorite Content Mode" )]
    public List<int> minimumFavoritePhrasesPerDifficulty = new List<int>();

    [Header( "Push Notifications" )]
    public int framesToWaitForPushNotificationsRegisteredEvent = 6;

    [Header( "Mode Availability" )]
    public bool competitiveModeAvailable;

    [Header( "Pack Select" )]
    public float packSelectReSyncTime = 10.0f;
    [Range( 0.05f, 1.0f )]
    public float packSelectScrollSyncLerpPercentage = 0.75f;
    public float packSelectScrollSyncPerTime = 0.1f;
    public float packSelectReSyncLerpRate = 8.0f;
    public float packSelectReSyncCompleteThreshold = 0.001f;
    // How far the pack select credits should travel before it's out of view from the entry point:
    public float packSelectScrollViewLengthsToAnimateInFrom = 10.0f;
    public float packSelectLerpToShowPackButtonThreshold = 0.01f;
    public float packSelectLerpToShowPackButtonRate = 8.0f;
    public Vector2 packSelectSelectScrollButtonPadding = new Vector2( 20, 15 );

    // Properties:
    [Header( "Temporary Save Data Deletion" )]
    [SerializeField] protected int _saveDataErasure_MilitaryTime = 3;
    [SerializeField] protected int _saveDataErasure_InactivityDuration = 1;
    [SerializeField] protected int _gameIDErasure_InactivityDuration = 5;
    /// <summary>
    /// These read-only properties wrap the serialized fields, so outside this class hierarchy the
    /// values can only be changed in the inspector.
    /// </summary>
    public int saveDataErasure_MilitaryTime { get { return _saveDataErasure_MilitaryTime; } }
    public int saveDataErasure_InactivityDuration { get { return _saveDataErasure_InactivityDuration; } }
    public int gameIDErasure_InactivityDuration { get { return _gameIDErasure_InactivityDuration; } }

    [Header( "Virtual Cast Screen Configuration" )]
    [SerializeField] protected Vector2 _iPhoneXLandscapeScreenResolution;
    public Vector2 iPhoneXLandscapeScreenResolution { get { return _iPhoneXLandscapeScreenResolution; } }

    [SerializeField] protected Vector2 _iPadLandscapeScreenResolution;
    public Vector2 iPadLandscapeScreenResolution { get { return _iPadLandscapeScreenResolution; } }

    /// <summary>
    /// This is read only through GetEmojiImageSelection.
    /// </summary>
    [SerializeField] private EmojiImageSelector_SO emojiImageSelector;

    [Header( "Game ID Generation" )]
    [SerializeField] protected int _numDigitsForTimestampSeedResult = 8;
    public int numDigitsForTimestampSeedResult { get { return _numDigitsForTimestampSeedResult; } }

    [Header( "Emoji Loading" )]
    [SerializeField] protected int _numEmojisToLoadPerFrame = 1;
    public int numEmojisToLoadPerFrame { get { return _numEmojisToLoadPerFrame; } }

    protected static GeneralConfig _singleton;

    void Awake()
    {
        _singleton = this;
    }

    // helper function to call our scriptable objects selector:
    public Sprite GetEmojiImageSelection()
    {
        // The choice is made entirely by the selector asset; this component adds no logic of its
        // own.
        return emojiImageSelector.GetRandomEmojiImage();
    }

    public PlayerPrefBool GetBoolPrefInfo( EmojiCharadesBoolPref boolPref )
    {
        // All seven declared values have a case here. The default branch is reached only by an
        // integer cast to the enum that matches no declared name.
        switch( boolPref )
        {
        case EmojiCharadesBoolPref.MusicEnabledToggle:
            return _musicEnabledPref;
        case EmojiCharadesBoolPref.SfxEnabledToggle:
            return _sfxEnabledPref;
        case EmojiCharadesBoolPref.TutorialVideoWatched:
            return _tutorialVideoWatchedPref;
        case EmojiCharadesBoolPref.OptedIntoNewPackNotifications:
            return _optedIntoNewPackNotificationsPref;
        case EmojiCharadesBoolPref.HasReachedDeviceHome:
            return _hasReachedDeviceHomePref;
        case EmojiCharadesBoolPref.GiphyEnabledToggle:
            return _giphyEnabledPref;
        case EmojiCharadesBoolPref.ComcastX1HasWatchedTutorial:
            return _comcastX1HasWatchedTutorial;

        default:
            Debug.LogError( boolPref.ToString() + " Is Unimplemented in GetBoolPrefInfo function." );
            return null;
        }
    }

    public PlayerPrefBool GetNativeDeviceBoolInfo( NativeDevicePermissionPref boolPref )
    {
        // Both declared values are covered, so null comes back only for an undeclared integer
        // value.
        switch( boolPref )
        {
        case NativeDevicePermissionPref.HasCheckedCameraPermission:
            return __hasCheckedCameraPermission;
        case NativeDevicePermissionPref.CanUseCamera:
            return _canUseCamera;

        default:
            Debug.LogError( boolPref.ToString() + " Is Unimplemented in GetNativeDeviceBoolInfo function." );
            return null;
        }
    }

    public PlayerPrefString GetStringPrefInfo( EmojiCharadesStringPref stringPref )
    {
        // Both declared values are covered, so the error branch needs an undeclared integer value.
        switch( stringPref )
        {
        case EmojiCharadesStringPref.GameID:
            return _gameIDPref;
        case EmojiCharadesStringPref.TVOSLastPlayedTime:
            return _tvOSLastPlayedTime;

        default:
            Debug.LogError( stringPref.ToString() + "Is Unimplemented in GetStringPrefInfo function." );
            return null;
        }
    }

    /// <summary>
    /// This returns null until an instance's Awake has run.
    /// </summary>
    public static GeneralConfig Singleton()
    {
        return _singleton;
    }
}
