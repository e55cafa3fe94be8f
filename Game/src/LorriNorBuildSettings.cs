/*
 * Stores build-wide settings in one ScriptableObject: the debug-mode flag that
 * DebugConfig.IsDebugMode reads, iOS and tvOS Info.plist strings and framework dependency choices,
 * URL scheme data, analytics switches and platform flags. Inspector fields are protected and
 * exposed through read-only properties, and most plist-related fields have constants beside them
 * naming the matching key or value. Singleton loads the asset from Resources on first use and
 * caches it, and Awake hands that cached instance to DontDestroyOnLoad.
 */
using UnityEngine;

/// <summary>
/// Build settings asset that must live at a Resources path named LorriNorBuildSettings so
/// Singleton() can load it at runtime.
/// </summary>
[CreateAssetMenu(fileName = "LorriNorBuildSettings", menuName = "ScriptableObject/LorriNorBuildSettings")]
public class LorriNorBuildSettings : ScriptableObject
{
    private const string LORRINOR_BUILD_SETTINGS_ASSET_NAME = "LorriNorBuildSettings";
    private const string LORRINOR_DEBUG_CONFIG_ASSET_PATH = "Assets/Prefabs/Config/DebugConfig.Prefab";
    private const string VERSUS_WELTAFEN_CONFIG_ASSET_PATH = "Assets/Resources/VsConfig.asset";

    /// <summary>
    /// This field is public but hidden from the default inspector. While it is false, every
    /// debug-gated getter in DebugConfig returns false, even when a DebugConfig is present.
    /// </summary>
    [HideInInspector] public bool isDebugMode = false;

    [Header("Global App Settings")]
    [SerializeField] protected string _compatibilityVersion;

    [Header("iOS/tvOS Settings")]
    [SerializeField] protected AppleDebugInformationFormat _iOSDebugInformationFormat = AppleDebugInformationFormat.DWARF;
    public const string IOS_DEBUG_INFORMATION_FORMAT_ID = "DEBUG_INFORMATION_FORMAT";
    public const string IOS_DEBUG_INFORMATION_VALUE_DWARF = "dwarf";
    public const string IOS_DEBUG_INFORMATION_VALUE_DWARFWITHDSYM = "dwarf-with-dsym";

    [SerializeField] protected string _bluetoothPeripheralUsageDescription;
    /// <summary>
    /// NSBluetoothPeripheralUsageDescription here and NSPhotoLibraryUsageDescription below are
    /// standard Info.plist keys whose strings iOS shows when asking the user for that permission.
    /// </summary>
    public const string IOS_BLUETOOTH_PERIPHERAL_PLIST_ID = "NSBluetoothPeripheralUsageDescription";

    [SerializeField] protected string _photoLibraryUsageDescription;
    public const string IOS_PHOTO_LIBRARY_PLIST_ID = "NSPhotoLibraryUsageDescription";

    [SerializeField] protected bool _enablePushNotifications = false;
    /// <summary>
    /// UIBackgroundModes is the standard Info.plist array of background modes, and
    /// remote-notification is the entry that lets iOS deliver remote notifications to the app in
    /// the background.
    /// </summary>
    public const string IOS_BACKGROUND_MODES_ARRAY_NAME = "UIBackgroundModes";
    public const string IOS_BACKGROUND_MODES_REMOTE_NOTIFICATION_ENTRY = "remote-notification";

    [SerializeField] protected IOSFrameworkDependency _iOSIAdFrameworkDependency;
    public const string IOS_IAD_FRAMEWORK_NAME = "iAd.framework";

    [SerializeField] protected IOSFrameworkDependency _iOSAdSupportFrameworkDependency;
    public const string IOS_AD_SUPPORT_FRAMEWORK_NAME = "AdSupport.framework";

    [SerializeField] protected IOSFrameworkDependency _iOSCoreBluetoothFrameworkDependency;
    [SerializeField] protected IOSFrameworkDependency _tvOSCoreBluetoothFrameworkDependency;
    public const string CORE_BLUETOOTH_FRAMEWORK_NAME = "CoreBluetooth.framework";

    [SerializeField] protected string _customURLScheme;
    [SerializeField] protected string[] _associatedURLs;
    /// <summary>
    /// Standard Info.plist key names for declaring custom URL schemes: CFBundleURLTypes holds
    /// entries that each have a CFBundleURLName and a CFBundleURLSchemes array.
    /// </summary>
    public const string IOS_URL_TYPES_ARRAY_NAME = "CFBundleURLTypes";
    public const string IOS_URL_NAME_KEY = "CFBundleURLName";
    public const string IOS_URL_SCHEME_ARRAY_NAME = "CFBundleURLSchemes";

    [SerializeField] protected bool _enableIosDevIapIds = false;

    [Header("Analytics Settings")]
    [SerializeField] protected bool _appsFlyerEnabled = false;
    [SerializeField] protected bool _appsFlyerDebugLoggingEnabled = false;

    [Header("Other Build Settings")]
    [SerializeField] protected bool _linuxBuildIsForX1 = false;
    [SerializeField] protected bool _isSteamBuild = false;

    private static LorriNorBuildSettings _singleton;
    /// <summary>
    /// Public and serialized, so this default identifier string can be changed in the inspector
    /// without touching code.
    /// </summary>
    public string customURLIdentifier = "com.lorrinor.emojicharades";


    public string compatibilityVersion
    {
        get
        {
            return _compatibilityVersion;
        }
    }

    public string bluetoothPeripheralUsageDescription
    {
        get
        {
            return _bluetoothPeripheralUsageDescription;
        }
    }

    public string photoLibraryUsageDescription
    {
        get
        {
            return _photoLibraryUsageDescription;
        }
    }

    public enum AppleDebugInformationFormat
    {
        DWARF,
        DWARFWithDSYMFile
    }

    public bool enablePushNotifications
    {
        get
        {
            return _enablePushNotifications;
        }
    }

    public IOSFrameworkDependency iOSIAdFrameworkDependency
    {
        get
        {
            return _iOSIAdFrameworkDependency;
        }
    }

    public IOSFrameworkDependency iOSAdSupportFrameworkDependency
    {
        get
        {
            return _iOSAdSupportFrameworkDependency;
        }
    }

    public IOSFrameworkDependency iOSCoreBluetoothFrameworkDependency
    {
        get
        {
            return _iOSCoreBluetoothFrameworkDependency;
        }
    }

    public IOSFrameworkDependency tvOSCoreBluetoothFrameworkDependency
    {
        get
        {
            return _tvOSCoreBluetoothFrameworkDependency;
        }
    }

    public string customURLScheme
    {
        get
        {
            return _customURLScheme;
        }
    }

    public string[] associatedURLs
    {
        get
        {
            // Returns the serialized array itself, so changes made by a caller alter the loaded
            // asset's data.
            return _associatedURLs;
        }
    }

    public bool enableIosDevIapIds
    {
        get
        {
            return _enableIosDevIapIds;
        }
    }

    public bool appsFlyerEnabled
    {
        get
        {
            return _appsFlyerEnabled;
        }
    }

    public bool appsFlyerDebugLoggingEnabled
    {
        get
        {
            return _appsFlyerDebugLoggingEnabled;
        }
    }

    public bool linuxBuildIsForX1
    {
        get
        {
            return _linuxBuildIsForX1;
        }
    }

    public bool isSteamBuild
    {
        get
        {
            return _isSteamBuild;
        }
    }

    public string GetAppleDebugInformationFormatAsString()
    {
        // Only DWARF maps to "dwarf"; any other value, including DWARFWithDSYMFile, gives
        // "dwarf-with-dsym".
        if (_iOSDebugInformationFormat == AppleDebugInformationFormat.DWARF)
        {
            return IOS_DEBUG_INFORMATION_VALUE_DWARF;
        }
        else
        {
            return IOS_DEBUG_INFORMATION_VALUE_DWARFWITHDSYM;
        }
    }

    public static LorriNorBuildSettings Singleton()
    {
        // Loads the asset on the first call and then reuses it. If the load finds nothing of this
        // type, the as-cast leaves null, and the next call tries the load again.
        if (_singleton == null)
        {
            _singleton = Resources.Load(LORRINOR_BUILD_SETTINGS_ASSET_NAME) as LorriNorBuildSettings;
        }

        return _singleton;
    }

    private void Awake()
    {
        // Passes the cached instance from Singleton() rather than this object, so the asset that
        // callers receive is the one kept across scene loads.
        DontDestroyOnLoad(Singleton());
    }
}
