// Stand-in for UnityEngine.Android.Permission (Unity Android): the user's answers are StandIn.Plugins.Permissions (granted unless listed there).
namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";

        // The system dialog answers at once with the configured answer, so asking changes nothing.
        public static void RequestUserPermission(string permission) { }
    }
}
