/*
 * Tracks the active culture region, taken from GeneralConfig's forced region when Initialize runs,
 * and flags whether region-specific content must be refreshed. Initialize compares that region
 * with the saved preference and marks content dirty if the preference was not yet managed or holds
 * another region, saving the new value at once. The dirty flag stays set until
 * OnContentCacheVerified clears it. Initialize must run before Singleton() returns this instance,
 * and Deinitialize clears the static only if it still points here.
 */
using UnityEngine;

public class CultureRegionManager
{
    protected bool _initialized;

    protected CultureRegion _cultureRegion;
    public CultureRegion cultureRegion
    {
        get { return _cultureRegion; }
    }

    protected bool _regionContentDirty;
    public bool regionContentDirty { get { return _regionContentDirty; } }

    protected static CultureRegionManager _singleton;

    public void Initialize()
    {
        if (!_initialized)
        {
            _singleton = this;

            _cultureRegion = GeneralConfig.Singleton().forcedCultureRegion;

            bool savedCultureRegionPrefManaged;
            // The out flag reports whether the preference is stored; when it is false, savedInt
            // still gets cast, but content is marked dirty regardless of the comparison below.
            int savedInt = GeneralConfig.Singleton().savedCultureRegionPref.LoadValue(out savedCultureRegionPrefManaged);
            CultureRegion savedCultureRegion = (CultureRegion)savedInt;

            if (!savedCultureRegionPrefManaged)
            {
                _regionContentDirty = true;
            }

            if (_cultureRegion != savedCultureRegion)
            {
                _regionContentDirty = true;
                // Persisting immediately means the next launch compares against this region, so
                // the dirty flag is raised once per region change rather than every start.
                GeneralConfig.Singleton().savedCultureRegionPref.SetValue((int)_cultureRegion);
                PlayerPrefs.Save();
            }

            _initialized = true;
        }
        else
        {
            Debug.LogError("Tried to initialize CultureRegionManager when it was already initialized!");
        }
    }

    public void Deinitialize()
    {
        if (_initialized)
        {
            // Another instance may have taken over the static slot since this one initialized;
            // only clear it if it is still ours.
            if (_singleton == this)
            {
                _singleton = null;
            }
    
            _initialized = false;
        }
        else
        {
            Debug.LogError("Tried to deinitialize CultureRegionManager when it wasn't already initialized!");
        }
    }

    public void OnContentCacheVerified()
    {
        _regionContentDirty = false;
    }

    public static CultureRegionManager Singleton()
    {
        return _singleton;
    }
}
