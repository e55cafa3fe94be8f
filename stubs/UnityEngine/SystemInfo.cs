// Stand-in for UnityEngine.SystemInfo (Unity engine): a handheld device whose ids are kept in <save folder>/Device.json.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using StandIn;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static JObject s_device;

        /// <summary>
        /// Unity derives this id from the device, but this stub makes a random GUID and keeps it in
        /// Device.json, so a fresh save folder gives a new id.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return DeviceValue("deviceUniqueIdentifier", "N"); } }
        /// <summary>
        /// Fixed model, name and Handheld type, unlike Unity, which reports the real device.
        /// </summary>
        public static string deviceModel { get { return "StandIn Handheld"; } }
        public static string deviceName { get { return "StandIn Device"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }

        public static string operatingSystem
        {
            get
            {
                switch (Engine.Platform)
                {
                    case RuntimePlatform.Android: return "Android OS 13 / API-33";
                    case RuntimePlatform.IPhonePlayer: return "iOS 16.0";
                    case RuntimePlatform.tvOS: return "tvOS 16.0";
                    default: return Environment.OSVersion.ToString();
                }
            }
        }

        // A GUID made once per save folder and kept there.
        internal static string DeviceValue(string key, string format)
        {
            string file = Path.Combine(Engine.SaveDir, "Device.json");
            if (s_device == null)
            {
                try
                {
                    s_device = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    s_device = new JObject();
                }
            }
            if (!(s_device[key] is JValue v) || v.Type != JTokenType.String)
            {
                s_device[key] = Guid.NewGuid().ToString(format);
                File.WriteAllText(file, s_device.ToString());
            }
            return (string)s_device[key];
        }

        internal static void Reset() { s_device = null; }
    }
}
