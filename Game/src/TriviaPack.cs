using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains all data for a trivia pack.
/// The 'content' (TriviaPackEntry-s) should be kept unmodified, to allow us to know if the original author made any changes,
/// and to make sure we have the 'true' content available to re-copy over a modified pack, 
/// in case we discover changes made to the pack that shouldn't have been made.
/// </summary>
[RequireComponent(typeof(DataImporter))]
public class TriviaPack : MonoBehaviour
{
    #region Asset File References
    [HideInInspector]
    public string packArtAtlasFilePath;
    [HideInInspector]
    public bool editingPackArtLayers = false;
    [HideInInspector]
    public Sprite packArtSmall;
    #endregion Asset File References

    #region Pack Info

    public static int MAX_PACK_ART_LAYERS = 16; //Pack artists can currently add up to this many background layers for their packs

    [HideInInspector]
    public bool showInfoReadabilityHelper = false;
    [HideInInspector]
    public bool overrideDescriptionTextColor = false;
    [HideInInspector]
    public bool packInfoHasShadow = false;
    [HideInInspector]
    public bool fadePackArtIntoBackground = false; //Should the top (and only the top) pack art layer have some transparency added
    [HideInInspector]
    public Color typerGradientTopColor = Color.black, typerGradientBottomColor = Color.black, backgroundColor = Color.black, infoReadabilityHelperColor = new Color(0, 0, 0, 0.5f);
    [HideInInspector]
    public PackDifficulty packDifficulty;
    [HideInInspector]
    public Color descriptionTextOverrideColor = Color.black;

    [HideInInspector]
    public int packID = -1; //Default
    [HideInInspector]
    [SerializeField]
    protected int _precalculatedHashCode = -1; //Made a field instead of property so it shows up in the debug inspector; it shouldn't be set by anything else
    [HideInInspector]
    public string packName = string.Empty;
    [HideInInspector]
    public string packDifficultyFlavorText = string.Empty;
    [HideInInspector]
    public string packDescription = string.Empty;
    [HideInInspector]
    public bool showSubCategories = true;
    [HideInInspector]
    public float packVersion;
    [HideInInspector]
    public bool playableInAllRegions; //If this is flagged, the pack has 'done the hard work' to make the whole pack available where ever
    [HideInInspector]
    public bool isUnlockable;

    [HideInInspector]
    public List<TriviaPackEntry> entries = new List<TriviaPackEntry>();
    [HideInInspector]
    public List<TriviaPackEntry> workingEntries = new List<TriviaPackEntry>();
    [HideInInspector]
    public List<string> subCategories = new List<string>();
    [HideInInspector]
    [SerializeField]
    protected EmojiCharadesColor[] subCategoryColors = new EmojiCharadesColor[0];
    [HideInInspector]
    public List<int> subCategoryTallies = new List<int>();
    [HideInInspector]
    public List<RegionalPhraseTally> regionalPhraseTallies = new List<RegionalPhraseTally>();
    #endregion Pack Info

    #region Sale Info
    [HideInInspector]
    public string unlockCode = string.Empty;
    #endregion Sale Info

    #region Data Structures
    [System.Serializable]
    public class RegionalPhraseTally
    {
        public CultureRegion cultureRegion;
        public List<int> difficultyPhraseTallies;
        public List<int> difficultyFavoritePhraseTallies;
        public bool playable;
    }
    #endregion Data Structures

    /// <summary>
    /// Return the subcategorycolors, resizing the array if needed.  This defensive programming
    /// should prevent index out of range exceptions, even if the number of subcategories changes
    /// while a game or pack select is in progress.
    /// </summary>
    public EmojiCharadesColor[] GetSubCategoryColors()
    {
        // The array only ever grows, so colours already set for existing subcategories survive and
        // extra slots stay after subcategories are removed; newly added slots hold default values.
        if (subCategoryColors.Length < subCategories.Count)
        {
            // Resizing copies the previously stored colours into the larger array.
            System.Array.Resize(ref subCategoryColors, subCategories.Count);
        }

        return subCategoryColors;
    }

    /// <summary>
    /// Looks in the sprites resources directory for the PackArtAtlas that matches this packs AtlasFilePath and returns it. 
    /// Returns null if the PackArtAtlas cannot be found
    /// </summary>
    /// <returns></returns>
    public PackArtAtlas GetPackArtAtlas()
    {
        PackArtAtlas returnAtlas = null;
        if (HasPackArtAtlasFilePath())
        {
            // Resources.Load returns null when nothing is found at the path or the asset is not a
            // PackArtAtlas, so callers must handle a null atlas.
            returnAtlas = Resources.Load(packArtAtlasFilePath, typeof(PackArtAtlas)) as PackArtAtlas;
        }
        return returnAtlas;
    }

    public bool ArtHasBeenAuthored()
    {
        PackArtAtlas packArtAtlas = GetPackArtAtlas();
        // A pack with no atlas path, or an atlas that fails to load, counts as not authored rather
        // than throwing.
        return (packArtAtlas != null && packArtAtlas.ArtHasBeenAuthored());
    }

    /// <summary>
    /// Creates a new RectTransform in the scene using the provided image as a template for layering the PackArt for this pack 
    /// on top of each other.  The newly created transform is modified to overlay the parent it is put in 
    /// and slowly moves itself back to create a parallaxing effect into the background.
    /// If ignoreFirstLayer is true, the first layer will not have any parallaxing applied, and other layers will be stacked on top of it.
    ///
    /// Image templateImage should be a member of the UI layout under a valid canvas and have its 
    /// anchors set to parent's center with and zero rotation, scaling, borders or offsets.  
    /// 
    /// Please note if the image you are using as a template is too large, you may see a failure for this method.
    /// The best way to get around this problem is to disable the image template you are using, and set the template 
    /// to be a child of another object (prefab most likely) in your scene, so the old template is still accessible to 
    /// this method.
    /// </summary>
    public RectTransform GetParallaxedArt(Image templateImage, float parallaxDepth, bool ignoreFirstLayer = false, PackArtPurpose packArtPurpose = PackArtPurpose.NotSpecified)
    {
        // Passing a null atlas makes the overload load it from Resources; callers drawing several
        // copies can pass an already loaded atlas to avoid repeated loads.
        return GetParallaxedArt(null, templateImage, parallaxDepth, ignoreFirstLayer, packArtPurpose);
    }

    public RectTransform GetParallaxedArt(PackArtAtlas loadedAtlas, Image templateImage, float parallaxDepth, bool ignoreFirstLayer = false, PackArtPurpose packArtPurpose = PackArtPurpose.NotSpecified)
    {
        if (loadedAtlas == null)
        {
            // Only loaded when the caller did not supply one.
            loadedAtlas = GetPackArtAtlas();
        }

        if (loadedAtlas != null && loadedAtlas.ArtHasBeenAuthored())
        {
            //Copy the Template into a new transform and reset it to fit its parent in the new parallaxed image
            RectTransform parallaxedRT = RectTransformHelper.GetCopyOfRectTransform(templateImage.rectTransform);
            parallaxedRT.gameObject.name = string.Format("Parallaxed Art {0}", packName);
            //Used to able to count for the bacground layer having 0 depth
            float layerDepth = parallaxDepth / ((float)loadedAtlas.packArtLayers.Count - 1);
            float nextLayerDepth = 0;
            if (loadedAtlas.backLayerIsBackgroundColor || ignoreFirstLayer) //If this pack doesn't have a background art but instead has a background color, start with some depth
            {
                // With the first slot not drawn at depth 0, dividing by Count instead starts the
                // first drawn layer at one step deep; 4 layers and depth 8 give steps of 2
                // starting at 2.
                layerDepth = parallaxDepth / ((float)loadedAtlas.packArtLayers.Count);
                nextLayerDepth = layerDepth;
            }

            int startIndex = 0;
            if (ignoreFirstLayer && !loadedAtlas.backLayerIsBackgroundColor) //The background layer is the background color if backLayerIsBackgroundColor is true
            {
                // When the back layer is art and ignoreFirstLayer is set, it is skipped entirely
                // so the caller can show it flat underneath.
                startIndex = 1; //Start at the second layer so the first layer doesn't have parallax applied
            }
            for (int layerIndex = startIndex; layerIndex < loadedAtlas.packArtLayers.Count; ++layerIndex)
            {
                //If there is a purpose for drawing this parallax and this is the background and there is a AppliedToTyperOnly flag, skip it

                if (ShouldIncludeLayer(layerIndex, packArtPurpose, loadedAtlas))
                {
                    Image parallaxedArtLayer = GameObject.Instantiate(templateImage);
                    // Each layer is a copy of the template stretched over the new container, so
                    // all layers share its bounds and only differ in z.
                    RectTransformHelper.StretchToFillParent(parallaxedArtLayer.rectTransform, parallaxedRT);
                    parallaxedArtLayer.color = Color.white;  //Just in case the template got modified
                    parallaxedArtLayer.sprite = loadedAtlas.packArtLayers[layerIndex].GetArt();
                    Vector3 localPosition = parallaxedArtLayer.transform.localPosition;
                    // Only z changes, so the depth effect comes from a perspective camera; under
                    // an orthographic view layers would just overlap.
                    localPosition.z = nextLayerDepth;
                    parallaxedArtLayer.transform.localPosition = localPosition;
                    // Depth advances only for layers actually drawn, so excluded layers leave no
                    // gaps in the spacing.
                    nextLayerDepth += layerDepth;
                }
            }

            // The caller owns the returned hierarchy and must parent and destroy it.
            return parallaxedRT;
        }
        else
        {
            Debug.LogErrorFormat("Can't return parallaxed art for pack {0} because it's art has not been authored yet!", packName);
        }
        // Returns null when art is missing, so callers must check before using the result.
        return null;

    }

    /// <summary>
    /// Decides per purpose whether a layer is drawn; NotSpecified and any other purpose include
    /// every layer.
    /// </summary>
    protected bool ShouldIncludeLayer(int layerIndex, PackArtPurpose packArtPurpose, PackArtAtlas atlas)
    {
        bool retVal = true;     //Assume we should be using the background

        if (packArtPurpose == PackArtPurpose.TyperCallout)
        {
            retVal = !atlas.packArtLayers[layerIndex].excludeFromTyperCallout;
        }
        else if (packArtPurpose == PackArtPurpose.GuesserCallout)
        {
            // Guesser callouts show the inverse of the gameplay background set, so layers kept in
            // the background are dropped here.
            retVal = !atlas.packArtLayers[layerIndex].keepInGuesserGameplayBackground;
        }
        else if (packArtPurpose == PackArtPurpose.GuesserBackground)
        {

            if (atlas.backLayerIsBackgroundColor)
            {
                retVal = atlas.packArtLayers[layerIndex].keepInGuesserGameplayBackground;
            }
            else
            {
                // When the back layer is real art it is always kept in the guesser background,
                // whatever its flag says.
                retVal = atlas.packArtLayers[layerIndex].keepInGuesserGameplayBackground || layerIndex == 0;
            }
        }

        return retVal;
    }


    public bool HasPackArtAtlasFilePath()
    {
        //Returns false if the pack art atlas path is empty
        return packArtAtlasFilePath != string.Empty;
    }

    public int GetPrecalculatedHashCode()
    {
        return _precalculatedHashCode;
    }

    /// <summary>
    /// Equality is by packID only, so two different pack objects sharing an ID compare equal; list
    /// Contains checks in the database depend on this.
    /// </summary>
    public override bool Equals(object obj)

    {
        //Check for null and compare run-time types.
        if ((obj == null))
        {
            return false;
        }

        TriviaPack triviaPack = obj as TriviaPack;
        if ((object)triviaPack == null)
        {
            return false;
        }

        return packID == triviaPack.packID;
    }

    public bool Equals(TriviaPack triviaPack)
    {
        // If parameter is null, return false. 
        if ((object)triviaPack == null)
        {
            return false;
        }

        // Return true if the fields name match: 
        return packID == triviaPack.packID;
    }

    public override int GetHashCode()
    {
        // The hash is per instance while Equals is by packID, so equal packs can hash differently;
        // do not use packs as keys in hashed collections.
        return base.GetHashCode();

    }

    /// <summary>
    /// Null checks cast to object so this operator is not re-entered; note this bypasses Unity's
    /// destroyed-object null check.
    /// </summary>
    public static bool operator ==(TriviaPack a, TriviaPack b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b))
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }

        // Return true if the fields match:
        return a.packID == b.packID;
    }

    public static bool operator !=(TriviaPack a, TriviaPack b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets the total number of entries in this triviaPack, including working entries if the "return working content" debug is flagged
    /// </summary>
    /// <returns></returns>
    public int GetNumberOfEntries()
    {
        int numberOfActualEntries = entries.Count;
        // Working entries are counted only when the debug config enables playable working content.
        if (DebugConfig.Singleton().GetPlayableWorkingContent())
        {
            numberOfActualEntries += workingEntries.Count;
        }
        return numberOfActualEntries;
    }

    /// <summary>
    /// Determines if this pack contains an entry with the passed in ID, optionally checking non-released (Working) entries.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="includeWorkingEntries"></param>
    /// <returns></returns>
    public bool ContainsEntryWithID(int id, bool includeWorkingEntries = false)
    {
        bool containsEntry = false;

        //First check regular entries
        for (int entryIndex = 0; entryIndex < entries.Count; ++entryIndex)
        {
            if (entries[entryIndex].entryID == id)
            {
                containsEntry = true;
                break;
            }
        }

        // Working entries are searched only when asked and when no released entry matched.
        if (!containsEntry && includeWorkingEntries)
        {
            for (int entryIndex = 0; entryIndex < workingEntries.Count; ++entryIndex)
            {
                if (workingEntries[entryIndex].entryID == id)
                {
                    containsEntry = true;
                    break;
                }
            }
        }

        return containsEntry;
    }
}
