/*
 * Holds a set of UI screen file paths for each product category and device role, plus a default
 * set and two canvas prefabs. Init must run before GetUIPrefab. It first rebuilds the Display and
 * Input dictionaries from the serialized list, then lets every path set, the default included, run
 * its own Init. GetUIPrefab follows the same role, category and fallback steps as
 * GameUIConfig.GetUIPrefab, but logs nothing when it falls back.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu( fileName = "GameUILoader", menuName = "ScriptableObject/GameUILoader" ) ]
public class GameUILoader : ScriptableObject
{
    public WorldspaceCanvasCameraFitter defaultPortraitCanvasPrefab;
    public WorldspaceCanvasCameraFitter defaultLandscapeCanvasPrefab;

    [Tooltip( "Assign UIScreen references that you always want to be loaded." )]
    [SerializeField] protected List<UIScreen> _alwaysLoadedScreens = new List<UIScreen>();

    // Collections with custom editors:
    // Per ProductCategory:
    [SerializeField] protected ProductCategoryUIFilePaths _defaultUIFilePaths = new ProductCategoryUIFilePaths();
    /// <summary>
    /// Nothing here adds missing categories or drops duplicates, so the list is used exactly as
    /// edited in the inspector.
    /// </summary>
    [SerializeField] protected List<ProductCategoryUIFilePathsListEntry> _productCategoryFilePathsList = new List<ProductCategoryUIFilePathsListEntry>();

    /// <summary>
    /// These are not serialized, so they are empty on a freshly loaded asset until
    /// UpdateGuesserAndTyperFilePathDictionaries runs.
    /// </summary>
    protected Dictionary<SOLBEZOProductCategory, ProductCategoryUIFilePaths> _productCategoryGuesserFilePaths = new Dictionary<SOLBEZOProductCategory, ProductCategoryUIFilePaths>();
    protected Dictionary<SOLBEZOProductCategory, ProductCategoryUIFilePaths> _productCategoryTyperFilePaths = new Dictionary<SOLBEZOProductCategory, ProductCategoryUIFilePaths>();

    //------------------
    public void Init()
    {
        UpdateGuesserAndTyperFilePathDictionaries();
        InitializeAllFilePathLists();
    }

    /// <summary>
    /// A category missing for the resolved role throws KeyNotFoundException. A null from that
    /// category's set falls back to the default set, which may also return null.
    /// </summary>
    public T GetUIPrefab<T>( SOLBEZODisplayType displayType )
        where T : UIScreen
    {
        T retVal = null;

        SOLBEZODeviceRole deviceRole = ScreenFlowStateMachine.Doubleton( displayType ).deviceRole;
        SOLBEZOProductCategory productCategory = ScreenFlowStateMachine.Doubleton( displayType ).productCategory;


        // Any role other than Display reads the Input dictionary.
        if ( deviceRole == SOLBEZODeviceRole.Display )
        {
            retVal = _productCategoryGuesserFilePaths[productCategory].GetUIScreenPrefab<T>();
        }
        else // Input device role:
        {
            retVal = _productCategoryTyperFilePaths[productCategory].GetUIScreenPrefab<T>();
        }

        // Default:
        if ( retVal == null )
        {
            retVal = _defaultUIFilePaths.GetUIScreenPrefab<T>();
        }

        return retVal;
    }

    public void UpdateGuesserAndTyperFilePathDictionaries()
    {
        // Fresh dictionaries replace the old ones, so entries from an earlier call never linger. A
        // category repeated within one role makes Dictionary.Add throw partway through the loop.
        _productCategoryGuesserFilePaths = new Dictionary<SOLBEZOProductCategory, ProductCategoryUIFilePaths>();
        _productCategoryTyperFilePaths = new Dictionary<SOLBEZOProductCategory, ProductCategoryUIFilePaths>();

        for ( int i = 0 ; i < _productCategoryFilePathsList.Count ; i++ )
        {
            if ( _productCategoryFilePathsList[i].deviceRole == SOLBEZODeviceRole.Display )
            {
                _productCategoryGuesserFilePaths.Add( _productCategoryFilePathsList[i].key, _productCategoryFilePathsList[i].productCategoryUIFilePaths );
            }
            else // Input device role:
            {
                _productCategoryTyperFilePaths.Add( _productCategoryFilePathsList[i].key, _productCategoryFilePathsList[i].productCategoryUIFilePaths );
            }
        }
    }

    /// <summary>
    /// Call after initializing the dictionaries.
    /// 1) Call UpdateGuesserAndTyperFilePathDictionarie to initialize _productCategoryGuesserFilePaths/_productCategoryTyperFilePaths.
    /// 2) Call this function to initialize the list in _productCategoryGuesserFilePaths/_productCategoryTyperFilePaths
    /// </summary>
    public void InitializeAllFilePathLists()
    {
        // The default set is initialized too, because GetUIPrefab falls back to it.
        _defaultUIFilePaths.Init();

        for ( int i = 0 ; i < _productCategoryFilePathsList.Count ; i++ )
        {
            _productCategoryFilePathsList[i].productCategoryUIFilePaths.Init();
        }
    }
}
