// Stand-in for Unity's engine enums (Unity engine), with Unity's numeric values.
namespace UnityEngine
{
    /// <summary>
    /// Each enum here declares only some of Unity's members, at Unity's values; names left out,
    /// such as DeviceType.Console, don't exist here.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Space = 32, LeftBracket = 91, RightBracket = 93, Escape = 27,
        I = 105, P = 112, Q = 113, R = 114, T = 116, U = 117,
        UpArrow = 273, DownArrow = 274,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F8 = 289, F9 = 290, F10 = 291
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, tvOS = 31
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum DeviceType { Unknown = 0, Handheld = 1, Desktop = 3 }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public enum FilterMode { Point = 0, Bilinear = 1 }

    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public enum RenderTextureReadWrite { Default = 0 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }
}
