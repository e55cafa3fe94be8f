// Stand-in for Ixverix.DeviceConsole core (Device Console asset): window manager, windows, settings and the log buffer fed by Application.logMessageReceived.
using System.Collections.Generic;
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    // Lives on the console's object; Instance is null until such an object has awoken.
    public class UIWindowMgr : MonoBehaviour
    {
        public static UIWindowMgr Instance { get; private set; }

        private readonly Dictionary<UIWindow.Id, UIWindow> _windows = new Dictionary<UIWindow.Id, UIWindow>();
        private UIWindow _shown;

        // The windows are built hidden.
        private void Awake()
        {
            Instance = this;
            AddWindow<UIWindow>(UIWindow.Id.Detector);
            AddWindow<WindowConsole>(UIWindow.Id.Console);
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
                LogHandler.Stop();
            }
        }

        // Starts collecting log messages.
        public void Init(DCSettings settings)
        {
            LogHandler.Start(settings.maxLogCount);
        }

        // Shows one window and hides the one shown before.
        public void PopUpWindow(UIWindow.Id id)
        {
            if (_shown != null)
            {
                _shown.gameObject.SetActive(false);
            }
            _shown = _windows[id];
            _shown.gameObject.SetActive(true);
        }

        // The console's data may hold the window (with its buttons) as a child named after it.
        private void AddWindow<T>(UIWindow.Id id) where T : UIWindow
        {
            Transform child = transform.Find(id.ToString());
            GameObject go = child != null ? child.gameObject : new GameObject(id.ToString());
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            T window = go.GetComponent<T>();
            if (window == null)
            {
                window = go.AddComponent<T>();
            }
            window.id = id;
            _windows[id] = window;
        }
    }

    public class UIWindow : MonoBehaviour
    {
        public enum Id
        {
            Detector,
            Console
        }

        public Id id;
    }

    // Lists the kept log entries, oldest first, one text row each under its child "Logs".
    public class WindowConsole : UIWindow
    {
        public static bool isVisible { get; private set; }

        private Transform _rows;
        private int _shownVersion = -1;

        private void OnEnable()
        {
            isVisible = true;
            ShowLogs();
        }

        private void OnDisable()
        {
            isVisible = false;
        }

        // Escape closes the console back to the detector window.
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && UIWindowMgr.Instance != null)
            {
                UIWindowMgr.Instance.PopUpWindow(Id.Detector);
            }
            ShowLogs();
        }

        private void ShowLogs()
        {
            LogEntry[] logs;
            lock (LogHandler.LogBuffer.Logs)
            {
                if (_shownVersion == LogHandler.LogBuffer.version)
                {
                    return;
                }
                _shownVersion = LogHandler.LogBuffer.version;
                logs = new LogEntry[LogHandler.LogBuffer.Logs.Count];
                LogHandler.LogBuffer.Logs.CopyTo(logs, 0);
            }
            if (_rows == null)
            {
                _rows = new GameObject("Logs", typeof(RectTransform)).transform;
                _rows.SetParent(transform, false);
            }
            for (int i = 0; i < logs.Length; i++)
            {
                Transform row = i < _rows.childCount ? _rows.GetChild(i) : new GameObject("LogEntry", typeof(RectTransform), typeof(UnityEngine.UI.Text)).transform;
                row.SetParent(_rows, false);
                row.GetComponent<UnityEngine.UI.Text>().text = (logs[i].logType == LogType.Log ? "" : logs[i].logType + ": ") + logs[i].message;
            }
            for (int i = _rows.childCount - 1; i >= logs.Length; i--)
            {
                DestroyImmediate(_rows.GetChild(i).gameObject);
            }
        }
    }

    public class DCSettings : ScriptableObject
    {
        private static DCSettings _instance;

        // Oldest entries are dropped beyond this many.
        public int maxLogCount = 1000;

        // The asset Resources/DCSettings (Unity's defaults when there is none).
        public static DCSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (DCSettings)Resources.Load("DCSettings", typeof(DCSettings));
                }
                return _instance;
            }
        }
    }

    public static class LogHandler
    {
        public static LogBuffer LogBuffer { get; } = new LogBuffer();

        internal static void Start(int maxLogCount)
        {
            LogBuffer.maxCount = maxLogCount;
            Application.logMessageReceived -= HandleLog;
            Application.logMessageReceived += HandleLog;
        }

        internal static void Stop()
        {
            Application.logMessageReceived -= HandleLog;
        }

        private static void HandleLog(string condition, string stackTrace, LogType type)
        {
            LogBuffer.Add(new LogEntry { logType = type, message = condition, stackTrace = stackTrace });
        }
    }

    public class LogBuffer
    {
        internal int maxCount = 1000;
        // Counts the changes, so a window redraws only after one.
        internal int version;

        public LinkedList<LogEntry> Logs { get; } = new LinkedList<LogEntry>();

        internal void Add(LogEntry entry)
        {
            lock (Logs)
            {
                Logs.AddLast(entry);
                version++;
                while (Logs.Count > maxCount)
                {
                    Logs.RemoveFirst();
                }
            }
        }
    }

    public class LogEntry
    {
        public LogType logType;
        public string message;
        public string stackTrace;
    }
}
