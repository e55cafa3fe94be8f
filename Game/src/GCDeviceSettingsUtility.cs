using UnityEngine;

// Opens the system settings of this app. Reachable through Singleton() between Initialize and
// Deinitialize.
public class GCDeviceSettingsUtility
{
    // iOS's URL for the app's own page in the Settings app.
    protected const string IOS_APP_SETTINGS_URL = "app-settings:";

    protected static GCDeviceSettingsUtility _singleton;

    public void Initialize()
    {
        _singleton = this;
    }

    public void Deinitialize()
    {
        if (_singleton == this)
        {
            _singleton = null;
        }
    }

    public void OpenAppSettings()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            PermissionsHelper.GoToAndroidPermissions();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(IOS_APP_SETTINGS_URL);
        }
        else
        {
            Debug.LogWarning("There are no app settings to open on " + Application.platform);
        }
    }

    public static GCDeviceSettingsUtility Singleton()
    {
        return _singleton;
    }
}
