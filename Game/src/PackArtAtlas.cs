/*
 * Stores a trivia pack's art layers and its alternate gameplay background choice as an asset made
 * from the Unity asset menu, with every field hidden from the default inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewPackArtAtlas", menuName = "ScriptableObject/PackArtAtlas")]
public class PackArtAtlas : ScriptableObject 
{
    [HideInInspector]
    public TriviaPack myTriviaPack;


    [HideInInspector]
    public bool backLayerIsBackgroundColor;

    [HideInInspector]
    [Range(0, 16)]
    public int shadowAndFadeLayer = 0;

    [HideInInspector]
    public AltGameplayBGType altGameplayBGType;

    [HideInInspector]
    public Sprite altGameplayBGImage = null;

    [HideInInspector]
    public Color altGameplayBGColor;

    [HideInInspector]
    public List<PackArtLayer> packArtLayers = new List<PackArtLayer>();

	
    /// <summary>
    /// True once at least one art layer exists; an empty layer list counts as unauthored.
    /// </summary>
    public bool ArtHasBeenAuthored()
    {
        return (packArtLayers.Count > 0);
    }
	
}
