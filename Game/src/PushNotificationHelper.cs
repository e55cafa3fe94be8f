using System;
using DeltaDNA;
using Unity.Notifications.Android;
using Unity.Notifications.iOS;
using UnityEngine;
using UnityEngine.Events;

// Push notification permission, as the last registration with the push service answered it
// (kept in PlayerPrefs), and the player's opt-in to new-pack notifications. A registration ends
// with the service's registered or failed event, or after framesToWaitForPushNotificationsRegisteredEvent
// frames without one, which counts as failed.
public class PushNotificationHelper
{
    protected const string NOTIFICATION_PERMISSION_PREF_KEY = "PushNotificationPermission";

    public UnityEvent OnPushNotificationsEnabledChanged = new UnityEvent();

    protected Action<bool> _onNotificationsRegistered = delegate { };
    protected bool _registering;
    protected bool _userHadAlreadySetThis;
    protected int _framesLeftToWaitForRegisteredEvent;

    protected static PushNotificationHelper _singleton;

    public PushNotificationHelper()
    {
        _singleton = this;
        AnalyticsManager.Singleton().OnDidRegisterForPushNotifications += HandleDidRegisterForPushNotifications;
        AnalyticsManager.Singleton().OnDidFailToRegisterForPushNotifications += HandleDidFailToRegisterForPushNotifications;
    }

    public static AnalyticsManager.NotificationPermission GetNotificationPermissionState()
    {
        return (AnalyticsManager.NotificationPermission)PlayerPrefs.GetInt(NOTIFICATION_PERMISSION_PREF_KEY, (int)AnalyticsManager.NotificationPermission.Unset);
    }

    // True while the last answer is an accepted registration.
    public static bool GetPushNotificationsEnabled()
    {
        return GetNotificationPermissionState() == AnalyticsManager.NotificationPermission.Enabled;
    }

    // True once a registration has failed: the system will not ask again, only its settings can
    // turn notifications on.
    public static bool GetPushNotificationsDeclined()
    {
        return GetNotificationPermissionState() == AnalyticsManager.NotificationPermission.Disabled;
    }

    public static bool WillReceiveNewPackNotifications()
    {
        return GetPushNotificationsEnabled() && GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.OptedIntoNewPackNotifications).LoadValue();
    }

    public static void SetOptedIntoNewPackNotifications(bool optedIn)
    {
        GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.OptedIntoNewPackNotifications).SetValue(optedIn);
        _singleton.OnPushNotificationsEnabledChanged.Invoke();
    }

    // The callback gets whether the permission had been answered before, i.e. no system dialog
    // was shown; the result itself is read with GetPushNotificationsEnabled. A registration already
    // running gets the callback added.
    public void RegisterForNotifications(Action<bool> onRegistered)
    {
        _onNotificationsRegistered += onRegistered;
        if (!_registering)
        {
            _userHadAlreadySetThis = GetNotificationPermissionState() != AnalyticsManager.NotificationPermission.Unset;
            StartRegistration();
        }
    }

    public void RemoveNotificationsRegisteredListener(Action<bool> onRegistered)
    {
        _onNotificationsRegistered -= onRegistered;
    }

    public void Update(float deltaTime)
    {
        if (_registering)
        {
            _framesLeftToWaitForRegisteredEvent--;
            if (_framesLeftToWaitForRegisteredEvent <= 0)
            {
                FinishRegistration(AnalyticsManager.NotificationPermission.Disabled);
            }
        }
    }

    // Back from the system dialog the wait starts again. Back from elsewhere (e.g. the settings
    // app) a refused permission takes the device's own setting at once, so a fix made there holds
    // when the app comes back, and is registered again quietly.
    public void AppResumed()
    {
        if (_registering)
        {
            _framesLeftToWaitForRegisteredEvent = GeneralConfig.Singleton().framesToWaitForPushNotificationsRegisteredEvent;
        }
        else if (GetPushNotificationsDeclined())
        {
            if (DeviceAllowsNotifications())
            {
                SetNotificationPermissionState(AnalyticsManager.NotificationPermission.Enabled);
            }
            _userHadAlreadySetThis = true;
            StartRegistration();
        }
    }

    protected static bool DeviceAllowsNotifications()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return iOSNotificationCenter.GetNotificationSettings().AuthorizationStatus == AuthorizationStatus.Authorized;
        }
        return Application.platform == RuntimePlatform.Android && AndroidNotificationCenter.UserPermissionToPost == PermissionStatus.Allowed;
    }

    protected void StartRegistration()
    {
        _registering = true;
        _framesLeftToWaitForRegisteredEvent = GeneralConfig.Singleton().framesToWaitForPushNotificationsRegisteredEvent;
        DDNA.Instance.AndroidNotifications.RegisterForPushNotifications();
    }

    // A token is an accepted registration whenever it comes, also from the one made at launch.
    protected void HandleDidRegisterForPushNotifications(string deviceToken)
    {
        if (_registering)
        {
            FinishRegistration(AnalyticsManager.NotificationPermission.Enabled);
        }
        else
        {
            SetNotificationPermissionState(AnalyticsManager.NotificationPermission.Enabled);
        }
    }

    // A failure counts only for a registration the player asked for; a failed launch registration
    // is not a refusal.
    protected void HandleDidFailToRegisterForPushNotifications(string error)
    {
        if (_registering)
        {
            FinishRegistration(AnalyticsManager.NotificationPermission.Disabled);
        }
    }

    protected void FinishRegistration(AnalyticsManager.NotificationPermission permission)
    {
        _registering = false;
        SetNotificationPermissionState(permission);

        Action<bool> onRegistered = _onNotificationsRegistered;
        _onNotificationsRegistered = delegate { };
        onRegistered(_userHadAlreadySetThis);
    }

    protected void SetNotificationPermissionState(AnalyticsManager.NotificationPermission permission)
    {
        if (GetNotificationPermissionState() != permission)
        {
            PlayerPrefs.SetInt(NOTIFICATION_PERMISSION_PREF_KEY, (int)permission);
            PlayerPrefsHelper.MarkPlayerPrefsDirty();
            PlayerPrefsHelper.SavePlayerPrefsIfDirty();
            OnPushNotificationsEnabledChanged.Invoke();
        }
    }

    public static PushNotificationHelper Singleton()
    {
        return _singleton;
    }
}
