// Stand-in for DeltaDNA.DDNA (DeltaDNA analytics SDK): user id kept in the save folder, sessions, events kept in StandIn.AnalyticsLog.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA : MonoBehaviour
    {
        private const string USER_ID_FILE = "DeltaDNA_UserID.txt";

        private static DDNA _instance;

        private readonly Settings _settings = new Settings();
        private readonly AndroidNotifications _androidNotifications = new AndroidNotifications();
        private string _userId;
        private bool _started;
        private int _eventsSinceUpload;
        private float _pausedAt = -1f;

        public event Action OnNewSession;

        public static DDNA Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("DeltaDNA");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<DDNA>();
                    _instance.Platform = ClientInfo.Platform;
                }
                return _instance;
            }
        }

        public string ClientVersion { get; set; }
        public string Platform { get; set; }
        public Settings Settings { get { return _settings; } }
        public AndroidNotifications AndroidNotifications { get { return _androidNotifications; } }
        public string UserID { get { return _userId; } }
        // No iOS push here, so no token; the Android registration id comes from the last registration.
        public string PushNotificationToken { get; }
        public string AndroidRegistrationID { get; internal set; }

        // A given id is used and kept; without one the id kept in the save folder is reused, or a new one made.
        public void StartSDK(string userID)
        {
            string path = Path.Combine(Application.persistentDataPath, USER_ID_FILE);
            if (string.IsNullOrEmpty(userID))
            {
                userID = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            }
            if (string.IsNullOrEmpty(userID))
            {
                userID = Guid.NewGuid().ToString();
            }
            _userId = userID;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, userID);
            _started = true;
            NewSession();
        }

        public void RecordEvent(GameEvent gameEvent)
        {
            if (!_started)
            {
                Debug.LogWarning("[DDNA] event " + gameEvent.Name + " recorded before StartSDK was dropped");
                return;
            }
            _eventsSinceUpload++;
            StandIn.AnalyticsLog.Add("DeltaDNA", gameEvent.Name, gameEvent.Params);
        }

        public void Upload()
        {
            StandIn.AnalyticsLog.Add("DeltaDNA", "upload", new Dictionary<string, object> { { "events", _eventsSinceUpload } });
            _eventsSinceUpload = 0;
        }

        private void NewSession()
        {
            StandIn.AnalyticsLog.Add("DeltaDNA", "newSession", new Dictionary<string, object> { { "userID", _userId } });
            if (OnNewSession != null)
            {
                OnNewSession();
            }
        }

        // Back from the background after longer than the session timeout (0 = never) starts a new session.
        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                _pausedAt = Time.realtimeSinceStartup;
            }
            else if (_started && _pausedAt >= 0f && _settings.SessionTimeoutSeconds > 0
                && Time.realtimeSinceStartup - _pausedAt > _settings.SessionTimeoutSeconds)
            {
                NewSession();
            }
        }
    }

    public class Settings
    {
        public int SessionTimeoutSeconds { get; set; } = 5 * 60;
    }

    // The SDK's configuration file (ddna_configuration.xml); the stand-in sends nothing anywhere, so it holds no keys.
    public class Configuration
    {
    }

    public class AndroidNotifications
    {
        public event Action<string> OnDidLaunchWithPushNotification;
        public event Action<string> OnDidReceivePushNotification;
        public event Action<string> OnDidRegisterForPushNotifications;
        public event Action<string> OnDidFailToRegisterForPushNotifications;

        // The game registers through this call on every phone (Android and iPhone), answered on a later frame: if the
        // user allows notifications (StandIn.Push.Allowed) the device gets a registration id, else it fails.
        // A launch from a notification (StandIn.Push.LaunchPayload) is heard once, after the first registration.
        public void RegisterForPushNotifications()
        {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return;
            }
            StandIn.Later.Run(() =>
            {
                if (StandIn.Push.Allowed)
                {
                    DDNA.Instance.AndroidRegistrationID = Guid.NewGuid().ToString("N");
                    OnDidRegisterForPushNotifications?.Invoke(DDNA.Instance.AndroidRegistrationID);
                }
                else
                {
                    OnDidFailToRegisterForPushNotifications?.Invoke("Notifications are not allowed");
                }
                string launch = StandIn.Push.LaunchPayload;
                StandIn.Push.LaunchPayload = null;
                if (launch != null)
                {
                    OnDidLaunchWithPushNotification?.Invoke(launch);
                }
            });
        }
    }
}
