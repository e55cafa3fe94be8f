/*
 * Holds settings for devices and connections: product type and category info, connection priority,
 * network-layer and helper prefabs, timeouts, and per-connection RPC timings. Awake sets the
 * static accessor, then runs both ...DataModified methods. Each method drops repeated keys from
 * its serialized list, appends missing enum values, and rebuilds a dictionary from the list. The
 * Get... lookups read those dictionaries, so they need Awake to have run, or, in the editor, an
 * explicit ...DataModified call, which is what GameUIConfig does.
 */
using System.Collections.Generic;
using UnityEngine;

public class SOLBEZOConfig : MonoBehaviour
{
    // Common icon to display:
    public Sprite warningDeviceIcon;

    [Header( "General" )]
    [SerializeField] protected List<SOLBEZOProductTypeInfo> _productTypeInfoList = new List<SOLBEZOProductTypeInfo>();
    /// <summary>
    /// ProductTypeDataModified rebuilds this from the list. It is not serialized, so it stays empty
    /// until that method runs.
    /// </summary>
    protected Dictionary<SOLBEZOProductType, SOLBEZOProductTypeInfo> _productTypeInfo = new Dictionary<SOLBEZOProductType, SOLBEZOProductTypeInfo>();

    [SerializeField] protected List<SOLBEZOProductCategoryInfo> _productCategoryInfoList = new List<SOLBEZOProductCategoryInfo>();
    /// <summary>
    /// ProductCategoryDataModified rebuilds this from the list. GameUIConfig reads
    /// inputRoleDominance through it.
    /// </summary>
    protected Dictionary<SOLBEZOProductCategory, SOLBEZOProductCategoryInfo> _productCatagoryInfo = new Dictionary<SOLBEZOProductCategory, SOLBEZOProductCategoryInfo>();

    [Tooltip( "Order with lower priority connection types at lower index values in the array. DO NOT INCLUDE DUPLICATES." )]
    public List<SOLBEZOConnectionType> connectionTypesOrderedByPriority = new List<SOLBEZOConnectionType>();

    [Header( "Connection Layers" )]
    public SOLBEZONetworkLayerPUN punNetworkLayerPrefab;
    public SOLBEZONetworkLayerDualDisplay dualDisplayNetworkLayerPrimaryPrefab;
    public SOLBEZONetworkLayerDualDisplay dualDisplayNetworkLayerSecondaryPrefab;
    public SOLBEZONetworkLayerMultiPeer multiPeerNetworkLayerPrefab;

    [Header( "Wifi" )]
    public SOLBEZOWifiHelper solbezoWifiHelperPrefab;

    [Header( "MultiPeer" )]
    public SOLBEZOMultiPeerManager solbezoMultiPeerManagerPrefab;

    [Header( "Photon PUN" )]
    public GCNPUNManager solbezoPUNManager;

    [Header( "Matchmaking" )]
    public float deviceWaveringTime = 2.0f;

    [Header( "Connecting" )]
    public float connectionTimeoutCast = 3.0f;
    public float connectionTimeoutMultiPeer = 15.0f;
    public float connectionTimeoutPUN = 15.0f;

    [Header( "Helper MonoBehaviours" )]
    public List<MonoBehaviour> helperMonoBehaviourPrefabs = new List<MonoBehaviour>();
    public float multiPeerCooldownLength = 1.0f;
    public string multiPeerMatchmakingServiceType = "EmOjIsHaRdSyAyA";

    [Header( "Reconnecting" )]
    public float autoReconnectPollingTime = 3.0f;

    /// <summary>
    /// These have no initializer and start at 0 unless set on the component. While left at 0,
    /// GetUpdateRPCCooldownRate returns the same value for Cast and Airplay as for None.
    /// </summary>
    [SerializeField] protected float _updateRPCCooldownRate_cast;
    [SerializeField] protected float _updateRPCCooldownRate_airplay;
    [Header( "RPCs" )]
    [SerializeField] protected float _updateRPCCooldownRate_pun = 0.1f;
    [SerializeField] protected float _updateRPCCooldownRate_multipeer = 0.1f;

    [Header( "Frames To Wait" )]
    [SerializeField] protected int _framesToWaitForRPCSendoff_airplay = 1;
    [SerializeField] protected int _framesToWaitForRPCSendoff_cast = 6;
    [SerializeField] protected int _framesToWaitForRPCSendoff_multipeer = 1;

    protected static SOLBEZOConfig _singleton;

    //-------------------
    private void Awake()
    {
        // The dictionaries are filled here, before Start callbacks, so lookups from other
        // components' Start succeed. A lookup from another component's Awake may run before this
        // one.
        _singleton = this;
        ProductTypeDataModified();
        ProductCategoryDataModified();
    }

    public void ProductTypeDataModified()
    {
        // This is for editor purposes only.
        List<SOLBEZOProductType> productTypes = EnumHelper.GetEnumAsList<SOLBEZOProductType>();
        // This holds each key's first occurrence, and any later entry with a key already seen is
        // marked for removal.
        List<SOLBEZOProductType> discoveredDuplicates = new List<SOLBEZOProductType>();

        List<int> indecesToRemove = new List<int>();
        for ( int i = 0 ; i < _productTypeInfoList.Count ; i++ )
        {
            // Example: keys [X, Y, X] mark only index 2, so the first X is kept.
            if ( discoveredDuplicates.Contains( _productTypeInfoList[i].key ) )
            {
                Debug.LogError( "Cannot create two items in this list with the same key!" );
                indecesToRemove.Add( i );
            }
            else
            {
                discoveredDuplicates.Add( _productTypeInfoList[i].key );
            }
        }

        // Removing in reverse to keep indeces valid:
        for ( int i = indecesToRemove.Count - 1 ; i >= 0 ; i-- )
        {
            _productTypeInfoList.RemoveAt( indecesToRemove[i] );
        }

        for ( int i = 0 ; i < productTypes.Count ; i++ )
        {
            // List.Contains calls the info type's Equals, so whether a new wrapper counts as
            // present rests on that type's comparison. Missing keys are appended with constructor
            // defaults.
            SOLBEZOProductTypeInfo classWrapper = new SOLBEZOProductTypeInfo( productTypes[i] );
            if ( !_productTypeInfoList.Contains( classWrapper ) )
            {
                _productTypeInfoList.Add( classWrapper );
            }
        }

        // Go back to dictionary:
        _productTypeInfo.Clear();
        for ( int i = 0 ; i < _productTypeInfoList.Count ; i++ )
        {
            // Dictionary.Add throws on a repeated key, so this relies on the list holding one
            // entry per key.
            _productTypeInfo.Add( _productTypeInfoList[i].key, _productTypeInfoList[i] );
        }
    }

    public void ProductCategoryDataModified()
    {
        // This is for editor purposes only.
        List<SOLBEZOProductCategory> productCategoryInfo = EnumHelper.GetEnumAsList<SOLBEZOProductCategory>();
        List<SOLBEZOProductCategory> discoveredDuplicates = new List<SOLBEZOProductCategory>();

        List<int> indecesToRemove = new List<int>();
        for ( int i = 0 ; i < _productCategoryInfoList.Count ; i++ )
        {
            if ( discoveredDuplicates.Contains( _productCategoryInfoList[i].key ) )
            {
                Debug.LogError( "Cannot create two items in this list with the same key!" );
                indecesToRemove.Add( i );
            }
            else
            {
                discoveredDuplicates.Add( _productCategoryInfoList[i].key );
            }
        }

        // Removing in reverse to keep indeces valid:
        for ( int i = indecesToRemove.Count - 1 ; i >= 0 ; i-- )
        {
            _productCategoryInfoList.RemoveAt( indecesToRemove[i] );
        }

        for ( int i = 0 ; i < productCategoryInfo.Count ; i++ )
        {
            SOLBEZOProductCategoryInfo classWrapper = new SOLBEZOProductCategoryInfo( productCategoryInfo[i] );
            if ( !_productCategoryInfoList.Contains( classWrapper ) )
            {
                // New categories start with an inputRoleDominance of 1.
                // GameUIConfig.UIPrefabsModified therefore gives them an Input entry until the
                // value is set to zero or below.
                classWrapper.inputRoleDominance = 1;
                _productCategoryInfoList.Add( classWrapper );
            }
        }

        // Go back to dictionary:
        _productCatagoryInfo.Clear();
        for ( int i = 0 ; i < _productCategoryInfoList.Count ; i++ )
        {
            _productCatagoryInfo.Add( _productCategoryInfoList[i].key, _productCategoryInfoList[i] );
        }
    }

    public SOLBEZOProductTypeInfo GetProductTypeInfo( SOLBEZOProductType productType )
    {
        return _productTypeInfo[productType];
    }

    public SOLBEZOProductCategoryInfo GetProductCategoryData( SOLBEZOProductCategory productCategory )
    {
        // Throws KeyNotFoundException for a category not in the dictionary, for example before
        // Awake or ProductCategoryDataModified has run.
        return _productCatagoryInfo[productCategory];
    }

    public SOLBEZOProductCategoryInfo GetProductCategoryData( SOLBEZOProductType productType )
    {
        // This is a two-step lookup: the product type maps to its category through the type
        // dictionary, then the category maps to its info. Both dictionaries must be filled.
        return _productCatagoryInfo[GetProductTypeInfo( productType ).productCategory];
    }

    public bool IsProductTypePhoneOrTablet( SOLBEZOProductType productType )
    {
        SOLBEZOProductCategory productCategory = GetProductTypeInfo( productType ).productCategory;
        // The phone-or-tablet test is decided by the type's category, not by the type itself.
        return SOLBEZO.IsPhoneOrTablet( productCategory );
    }

    /// <summary>
    /// None returns 0 without an error. An unmatched connection type logs an error and also returns
    /// 0, so the returned value alone does not tell the two cases apart.
    /// </summary>
    public float GetUpdateRPCCooldownRate( SOLBEZOConnectionType connectionType )
    {
        if ( connectionType == SOLBEZOConnectionType.None )
        {
            return 0.0f;
        }else if ( connectionType == SOLBEZOConnectionType.MultiPeer )
        {
            return _updateRPCCooldownRate_multipeer;
        }
        else if ( connectionType == SOLBEZOConnectionType.Cast )
        {
            return _updateRPCCooldownRate_cast;
        }else if ( connectionType == SOLBEZOConnectionType.Airplay )
        {
            return _updateRPCCooldownRate_airplay;
        }else if ( connectionType == SOLBEZOConnectionType.PUN )
        {
            return _updateRPCCooldownRate_pun;
        }

        Debug.LogError( "No UpdateRPCCooldownRate configured for " + connectionType.ToString() + " connection type yet." );
        return 0.0f;
    }

    /// <summary>
    /// This handles None, MultiPeer, Cast and Airplay. Any other connection type logs an error and
    /// returns 0.
    /// </summary>
    public int GetFramesToWaitForRPCSendoff( SOLBEZOConnectionType connectionType )
    {
        if ( connectionType == SOLBEZOConnectionType.None )
        {
            return 0;
        }
        else if ( connectionType == SOLBEZOConnectionType.MultiPeer )
        {
            return _framesToWaitForRPCSendoff_multipeer;
        }
        else if ( connectionType == SOLBEZOConnectionType.Cast )
        {
            return _framesToWaitForRPCSendoff_cast;
        }
        else if ( connectionType == SOLBEZOConnectionType.Airplay )
        {
            return _framesToWaitForRPCSendoff_airplay;
        }

        Debug.LogError( "No FramesToWaitForRPCSendoff configured for " + connectionType.ToString() + " connection type yet." );
        return 0;
    }

    public static SOLBEZOConfig Singleton()
    {
        // This is null until an instance's Awake runs. GameUIConfig checks for null here and falls
        // back to its assigned reference.
        return _singleton;
    }
}
