// Stand-in for UnityEngine.Application (Unity engine): platform, paths, names, URLs, quitting and log events.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed at true, unlike Unity, where it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        // The editor's own platforms (--platform LinuxEditor) play the game as the editor's Play mode does.
        public static bool isEditor { get { return Engine.Platform == RuntimePlatform.LinuxEditor || Engine.Platform == RuntimePlatform.OSXEditor || Engine.Platform == RuntimePlatform.WindowsEditor; } }
        public static RuntimePlatform platform { get { return Engine.Platform; } }
        public static string persistentDataPath { get { return Engine.SaveDir; } }
        public static string dataPath { get { return Path.Combine(Engine.ProjectRoot, "Game"); } }
        public static string streamingAssetsPath { get { return Path.Combine(Engine.ProjectRoot, "Game", "StreamingAssets"); } }
        public static string productName { get { return Engine.ProductName; } }
        public static string identifier { get { return Engine.Identifier; } }
        public static string version { get { return Engine.Version; } }
        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Only prints and records the URL; Unity hands it to the system's browser or handler.
            Console.WriteLine("OpenURL " + url);
            Engine.OpenedUrls.Add(url);
        }

        // OnApplicationQuit everywhere, PlayerPrefs saved, StandIn.Engine.QuitRequested set.
        public static void Quit() { Engine.Quit(); }

        // Mobile platforms answer on a later frame with the save folder's id.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            RuntimePlatform p = Engine.Platform;
            if (p != RuntimePlatform.Android && p != RuntimePlatform.IPhonePlayer && p != RuntimePlatform.tvOS)
            {
                return false;
            }
            Engine.Later(() => delegateMethod(SystemInfo.DeviceValue("advertisingIdentifier", "D"), true, ""));
            return true;
        }

        // Main-thread logs only, like Unity's logMessageReceived.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null || !Engine.OnMainThread)
            {
                return;
            }
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Exception in a log handler] " + e);
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
        }
    }
}
