// Stand-in for UnityEngine.LocationService, LocationInfo, AndroidJavaObject and AndroidJavaClass (Unity engine): a fixed test location and the few Java calls the game makes on Android.
using System;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only latitude and longitude are kept, unlike Unity's LocationInfo, which also gives
    /// altitude, accuracies and a timestamp.
    /// </summary>
    public struct LocationInfo
    {
        internal LocationInfo(float latitude, float longitude) { this.latitude = latitude; this.longitude = longitude; }
        public float latitude { get; }
        public float longitude { get; }
    }

    // Runs as soon as it is started, at StandIn.DeviceSettings.Latitude/Longitude.
    public class LocationService
    {
        public LocationServiceStatus status { get; private set; }

        public LocationInfo lastData
        {
            get { return status == LocationServiceStatus.Running ? new LocationInfo(DeviceSettings.Latitude, DeviceSettings.Longitude) : default; }
        }

        /// <summary>
        /// The status goes straight to Running, with no Initializing step and no check of the
        /// user's permission or isEnabledByUser, unlike Unity.
        /// </summary>
        public void Start() { status = LocationServiceStatus.Running; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    // Off Android every Java object fails as Unity's does. On Android the few classes and methods the game
    // uses answer: the activity (package name, moveTaskToBack, startActivity), Uri.fromParts, Intent,
    // GregorianCalendar's time zone, Build.VERSION.SDK_INT. Anything else throws as a missing Java member.
    public class AndroidJavaObject : IDisposable
    {
        readonly string _className;
        string _value;

        public AndroidJavaObject(string className, params object[] args) : this(className, args, true) { }

        internal AndroidJavaObject(string className, object[] args, bool construct)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                throw new Exception("JNI: Init'd " + GetType().Name + " with null ptr!");
            }
            _className = className;
            if (construct)
            {
                if (className == "android.content.Intent")
                {
                    _value = string.Join(" ", args);
                }
                else if (className != "java.util.GregorianCalendar")
                {
                    throw NoSuch(className);
                }
            }
        }

        static Exception NoSuch(string what) { return new Exception("java.lang.NoSuchMethodError: " + what); }

        static AndroidJavaObject Make(string className, string value)
        {
            return new AndroidJavaObject(className, null, false) { _value = value };
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result;
            switch (_className + "." + methodName)
            {
                case "android.app.Activity.getPackageName":
                    result = Application.identifier;
                    break;
                case "android.app.Activity.moveTaskToBack":
                    Console.WriteLine("[Android] moveTaskToBack: the app goes to the background");
                    result = true;
                    break;
                case "android.app.Activity.startActivity":
                    Console.WriteLine("[Android] startActivity: " + args[0]);
                    result = null;
                    break;
                case "android.content.Intent.addCategory":
                case "android.content.Intent.setFlags":
                    _value += " " + methodName + "(" + args[0] + ")";
                    result = this;
                    break;
                case "java.util.GregorianCalendar.getTimeZone":
                    result = Make("java.util.TimeZone", TimeZoneInfo.Local.Id);
                    break;
                case "java.util.TimeZone.getID":
                    result = _value;
                    break;
                default:
                    throw NoSuch(_className + "." + methodName);
            }
            return (ReturnType)result;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object result;
            switch (_className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    result = Make("android.app.Activity", null);
                    break;
                case "android.os.Build$VERSION.SDK_INT":
                    result = DeviceSettings.AndroidSdkInt;
                    break;
                default:
                    throw NoSuch(_className + "." + fieldName);
            }
            return (FieldType)result;
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (_className + "." + methodName != "android.net.Uri.fromParts")
            {
                throw NoSuch(_className + "." + methodName);
            }
            return (ReturnType)(object)Make("android.net.Uri", args[0] + ":" + args[1] + (args[2] != null ? "#" + args[2] : ""));
        }

        public override string ToString() { return _value ?? _className; }

        /// <summary>
        /// The body is empty, unlike Unity, where Dispose releases the Java reference the object
        /// holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null, false) { }
    }
}
