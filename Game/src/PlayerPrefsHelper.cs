using UnityEngine;

/// <summary>
/// PlayerPref writes mark the prefs dirty; they are written to disk once, by the first save after.
/// </summary>
public static class PlayerPrefsHelper
{
    private static bool _dirty = false;

    public static void MarkPlayerPrefsDirty()
    {
        _dirty = true;
    }

    public static void SavePlayerPrefsIfDirty()
    {
        if (_dirty)
        {
            PlayerPrefs.Save();
            _dirty = false;
        }
    }
}
