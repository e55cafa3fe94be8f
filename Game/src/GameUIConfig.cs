/*
 * Maps each product category and device role to a set of UI screen prefabs, with a default set as
 * the fallback. UIPrefabsModified runs on Awake and reconciles the serialized entry list against
 * the category enum and the per-category input-role data in SOLBEZOConfig. It then splits the list
 * into one dictionary for the Display role and one for Input. GetUIPrefab turns a display type
 * into a role and category, reads the matching dictionary, and uses the default set when that
 * category's set returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUIConfig : MonoBehaviour
{
    [Header( "References" )]
    public GameUILoader gameUILoader;
    public SOLBEZOConfig _SOLBEZOConfig;

    // Collections with custom editors:
    // Editing references to prefabs for ModeScreens.
    [HideInInspector] public int prefabCategoryToEdit = 0;
    [HideInInspector] public int prefabRoleToEdit = 0;
    /// <summary>
    /// Fallback prefab set, used when the chosen category's set has no screen of the requested
    /// type.
    /// </summary>
    [SerializeField] protected ProductCategoryUIPrefabs _defaultUIPrefabs = new ProductCategoryUIPrefabs();
    /// <summary>
    /// After UIPrefabsModified this holds at most one entry per category and role. The two
    /// dictionaries below are rebuilt from it and, being Dictionary fields, are not serialized by
    /// Unity.
    /// </summary>
    [SerializeField] protected List<ProductCategoryUIPrefabsListEntry> _productCategoryPrefabsList = new List<ProductCategoryUIPrefabsListEntry>();
    protected Dictionary<SOLBEZOProductCategory, ProductCategoryUIPrefabs> _productCategoryGuesserPrefabs = new Dictionary<SOLBEZOProductCategory, ProductCategoryUIPrefabs>();
    /// <summary>
    /// Only categories whose inputRoleDominance is above zero get an entry here, so
    /// TyperUIPrefabsDictionaryContains returns false for the rest.
    /// </summary>
    protected Dictionary<SOLBEZOProductCategory, ProductCategoryUIPrefabs> _productCategoryTyperPrefabs = new Dictionary<SOLBEZOProductCategory, ProductCategoryUIPrefabs>();

    //---------------------
    private void Awake()
    {
        // This fills the dictionaries before Start callbacks run. If _SOLBEZOConfig is unassigned,
        // they stay empty and every GetUIPrefab lookup throws.
        UIPrefabsModified();
    }

    /// <summary>
    /// A category with no entry for the resolved role throws KeyNotFoundException instead of
    /// falling back. Only a null result from the category's set falls back, and the default set may
    /// itself return null.
    /// </summary>
    public T GetUIPrefab<T>( SOLBEZODisplayType displayType )
        where T : UIScreen
    {
        T retVal = null;

        SOLBEZODeviceRole deviceRole = ScreenFlowStateMachine.Doubleton( displayType ).deviceRole;
        SOLBEZOProductCategory productCategory = ScreenFlowStateMachine.Doubleton( displayType ).productCategory;

        if ( deviceRole == SOLBEZODeviceRole.Display )
        {
            retVal = _productCategoryGuesserPrefabs[productCategory].GetUIScreenPrefab<T>();
        }
        else // Input device role:
        {
            retVal = _productCategoryTyperPrefabs[productCategory].GetUIScreenPrefab<T>();
        }

        // Default:
        if ( retVal == null )
        {
            Debug.LogWarning( $"Accessed null {typeof(T).Name} reference. Using default value instead." );
            retVal = _defaultUIPrefabs.GetUIScreenPrefab<T>();
        }

        return retVal;
    }

    // Editor function:
    public int GetPrefabListIndex( SOLBEZOProductCategory productCategory, SOLBEZODeviceRole deviceRole )
    {
        // This is a linear search for the first entry matching both category and role. It returns
        // -1 when there is none, for example an Input entry for a category with zero
        // inputRoleDominance, which UIPrefabsModified removes.
        int retVal = -1;

        for ( int i = 0 ; i < _productCategoryPrefabsList.Count ; i++ )
        {
            if ( _productCategoryPrefabsList[i].key == productCategory && _productCategoryPrefabsList[i].deviceRole == deviceRole )
            {
                retVal = i;
                break;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Brings the serialized list in line with the category enum: drops duplicates and Input
    /// entries for categories that cannot type, then adds missing entries and rebuilds both
    /// dictionaries. Does nothing if _SOLBEZOConfig is unassigned.
    /// </summary>
    public void UIPrefabsModified()
    {
        if ( _SOLBEZOConfig != null )
        {
            SOLBEZOConfig cachedSOLBEZOConfig = null;
            // At runtime the live SOLBEZOConfig is used; in the editor no singleton exists, so the
            // assigned one is refreshed first so its category data is current.
            if ( SOLBEZOConfig.Singleton() != null )
            {
                // The singleton is set in SOLBEZOConfig.Awake. If this component wakes first at
                // runtime, Singleton is still null, so the else branch refreshes the assigned
                // config instead.
                cachedSOLBEZOConfig = SOLBEZOConfig.Singleton();
            }
            else // Editor:
            {
                cachedSOLBEZOConfig = _SOLBEZOConfig;
                cachedSOLBEZOConfig.ProductCategoryDataModified();
            }
            List<SOLBEZOProductCategory> productCategories = EnumHelper.GetEnumAsList<SOLBEZOProductCategory>();

            // These record the categories already seen for each role. The first entry in list
            // order is kept, and any later entry with the same category and role is marked for
            // removal.
            List<SOLBEZOProductCategory> discoveredDisplayProductCategories = new List<SOLBEZOProductCategory>();
            List<SOLBEZOProductCategory> discoveredInputProductCategories = new List<SOLBEZOProductCategory>();

            List<int> indecesToRemove = new List<int>();
            for ( int i = 0 ; i < _productCategoryPrefabsList.Count ; i++ )
            {
                bool shouldRemove = false;

                // Display role:
                if ( _productCategoryPrefabsList[i].deviceRole == SOLBEZODeviceRole.Display )
                {
                    if ( discoveredDisplayProductCategories.Contains( _productCategoryPrefabsList[i].key ) )
                    {
                        shouldRemove = true;
                    }
                    else
                    {
                        discoveredDisplayProductCategories.Add( _productCategoryPrefabsList[i].key );
                    }
                }
                else // Input role:
                {
                    // Input entries survive only while inputRoleDominance is above zero. Otherwise
                    // they are dropped with a warning and never reach the duplicate check.
                    if ( cachedSOLBEZOConfig.GetProductCategoryData( _productCategoryPrefabsList[i].key ).inputRoleDominance > 0 )
                    {
                        if ( discoveredInputProductCategories.Contains( _productCategoryPrefabsList[i].key ) )
                        {
                            shouldRemove = true;
                        }
                        else
                        {
                            discoveredInputProductCategories.Add( _productCategoryPrefabsList[i].key );
                        }
                    }
                    else
                    {
                        Debug.LogWarning( _productCategoryPrefabsList[i].key.ToString() + " cannot be a typer! Removing Input screen prefabs as an option for it." );
                        indecesToRemove.Add( i );
                    }
                }

                // Duplicate found:
                if ( shouldRemove )
                {
                    Debug.LogError( "Cannot create two items in this list with the same key and device role!" );
                    indecesToRemove.Add( i );
                }
            }

            // Removing in reverse to keep indeces valid:
            for ( int i = indecesToRemove.Count - 1 ; i >= 0 ; i-- )
            {
                // The indices were collected in ascending order, so removing from the end keeps
                // the earlier ones valid. Example: [A Display, A Display, B Input] with B's
                // dominance at zero collects [1, 2]. Index 2 goes first, so index 1 still points
                // at the second A entry.
                _productCategoryPrefabsList.RemoveAt( indecesToRemove[i] );
            }

            // Add in new values:
            for ( int i = 0 ; i < productCategories.Count ; i++ )
            {
                // Add a display entry to all product categories:
                ProductCategoryUIPrefabsListEntry displaySimpleClassWrapper = 
                    new ProductCategoryUIPrefabsListEntry( productCategories[i], SOLBEZODeviceRole.Display );
                // List.Contains calls the entry type's Equals, so whether a freshly built entry
                // counts as present depends on that type's comparison. Missing entries are
                // appended at the end.
                if ( !_productCategoryPrefabsList.Contains( displaySimpleClassWrapper ) )
                {
                    _productCategoryPrefabsList.Add( displaySimpleClassWrapper );
                }

                // Add an input entry to all product categories that could 
                // reasonably be an Input device.
                if ( cachedSOLBEZOConfig.GetProductCategoryData( productCategories[i] ).inputRoleDominance > 0 )
                {
                    // Add entry to list of categories:
                    ProductCategoryUIPrefabsListEntry inputSimpleClassWrapper =
                        new ProductCategoryUIPrefabsListEntry( productCategories[i], SOLBEZODeviceRole.Input );
                    // This uses the same dominance test as the removal pass, so both passes agree
                    // on which categories get an Input entry.
                    if ( !_productCategoryPrefabsList.Contains( inputSimpleClassWrapper ) )
                    {
                        _productCategoryPrefabsList.Add( inputSimpleClassWrapper );
                    }
                }
            }

            // Init dictionaries with _productCategoryPrefabsList:
            _productCategoryGuesserPrefabs.Clear();
            // Both dictionaries are cleared so that removed entries disappear from lookups.
            // Dictionary.Add throws on a repeated key, so the refill relies on the list now
            // holding one entry per category and role.
            _productCategoryTyperPrefabs.Clear();

            for ( int i = 0 ; i < _productCategoryPrefabsList.Count ; i++ )
            {
                if ( _productCategoryPrefabsList[i].deviceRole == SOLBEZODeviceRole.Display )
                {
                    _productCategoryGuesserPrefabs.Add( _productCategoryPrefabsList[i].key, _productCategoryPrefabsList[i].productCategoryUIPrefabs );
                }
                else // Input device role:
                {
                    _productCategoryTyperPrefabs.Add( _productCategoryPrefabsList[i].key, _productCategoryPrefabsList[i].productCategoryUIPrefabs );
                }
            }
        }
    }

    /// <summary>
    /// Callers can check this before GetUIPrefab, whose Input lookup throws for a category that has
    /// no Input entry.
    /// </summary>
    public bool TyperUIPrefabsDictionaryContains( SOLBEZOProductCategory productCategory )
    {
        return _productCategoryTyperPrefabs.ContainsKey( productCategory );
    }
}
