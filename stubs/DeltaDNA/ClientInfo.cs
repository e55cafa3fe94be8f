// Stand-in for DeltaDNA.ClientInfo (DeltaDNA analytics SDK): device facts read from the engine.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace DeltaDNA
{
    public static class ClientInfo
    {
        public static string DeviceType
        {
            get { return SystemInfo.deviceType == UnityEngine.DeviceType.Handheld ? "MOBILE_PHONE" : "PC"; }
        }

        public static string DeviceModel
        {
            get { return SystemInfo.deviceModel; }
        }

        public static string OperatingSystem
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer: return "IOS";
                    case RuntimePlatform.tvOS: return "TVOS";
                    case RuntimePlatform.Android: return "ANDROID";
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor: return "OSX";
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor: return "WINDOWS";
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor: return "LINUX";
                    default: return "UNKNOWN";
                }
            }
        }

        // The first version number in the engine's operating system text, e.g. "Mac OS X 10.15.7" gives "10.15.7".
        public static string OperatingSystemVersion
        {
            get
            {
                Match match = Regex.Match(SystemInfo.operatingSystem ?? string.Empty, @"\d+(\.\d+)*");
                return match.Success ? match.Value : "UNKNOWN";
            }
        }

        // Language and region as "en_US"; with no culture set, "en_ZZ" (region unknown).
        public static string Locale
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (string.IsNullOrEmpty(culture.Name) || !culture.Name.Contains("-"))
                {
                    return (string.IsNullOrEmpty(culture.Name) ? "en" : culture.TwoLetterISOLanguageName) + "_ZZ";
                }
                return culture.Name.Replace('-', '_');
            }
        }

        internal static string Platform
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer: return "IOS_MOBILE";
                    case RuntimePlatform.tvOS: return "IOS_TV";
                    case RuntimePlatform.Android: return "ANDROID_MOBILE";
                    case RuntimePlatform.WebGLPlayer: return "WEB";
                    default: return "PC_CLIENT";
                }
            }
        }
    }
}
