/*
 * Maps each DevicePermission to its Android permission string. On Android it then asks
 * AndroidRuntimePermissions whether that permission is granted, and on other platforms it reports
 * true. GoToAndroidPermissions uses Unity's Java bridge to build a settings intent and start it
 * from the current activity.
 */
using AndroidRuntimePermissionsNamespace;
using UnityEngine;

// Device permissions. As in CameraImage, only Android's run-time permissions are checked; on other
// platforms the system asks when the device is first used.
public static class PermissionsHelper
{
    public static bool HasPermission(DevicePermission permission)
    {
        string androidPermission;
        switch (permission)
        {
            case DevicePermission.Camera:
                androidPermission = "android.permission.CAMERA";
                break;
            case DevicePermission.Microphone:
                androidPermission = "android.permission.RECORD_AUDIO";
                break;
            // An unmapped value logs an error and returns false on every platform, so it is never
            // reported as granted.
            default:
                Debug.LogError(permission + " is not a device permission.");
                return false;
        }

        // Short-circuits: off Android the plugin is never called and the answer is true.
        return Application.platform != RuntimePlatform.Android
            || AndroidRuntimePermissions.CheckPermission(androidPermission) == AndroidRuntimePermissions.Permission.Granted;
    }

    // Opens this app's page in Android's settings, where its permissions are switched.
    public static void GoToAndroidPermissions()
    {
        // Guarded because the Java bridge calls below only work in an Android player.
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.LogWarning("The app's permission settings can only be opened on Android.");
            return;
        }

        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // The package Uri carries this app's own package name, so the details page that opens is
        // this app's.
        AndroidJavaObject packageUri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("fromParts", "package", activity.Call<string>("getPackageName"), null);
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[] { "android.settings.APPLICATION_DETAILS_SETTINGS", packageUri });
        intent.Call<AndroidJavaObject>("addCategory", new object[] { "android.intent.category.DEFAULT" });
        // Intent.FLAG_ACTIVITY_NEW_TASK
        intent.Call<AndroidJavaObject>("setFlags", new object[] { 268435456 });
        activity.Call("startActivity", intent);
    }
}
