/*
 * Keeps an inspector-edited list of color definitions and returns the one that matches a requested
 * color, logging an error when none does.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewColorPalette", menuName = "ScriptableObject/ColorPalette")]
public class ColorPalette : ScriptableObject
{
    #region serialized

    [SerializeField] protected List<EmojiCharadesColorDefinition> _emojiCharadesColorDefinitions = new List<EmojiCharadesColorDefinition>();

    #endregion serialized

    #region public methods

    /// <summary>
    /// Scans the list in order and returns the first match, so a later duplicate entry for the same
    /// color is never returned.
    /// </summary>
    public EmojiCharadesColorDefinition GetColorDefinition(EmojiCharadesColor subcategoryColor)
    {
        // Returned unchanged when nothing matches, so callers get a newly constructed definition
        // rather than null.
        EmojiCharadesColorDefinition emojiCategory = new EmojiCharadesColorDefinition();

        bool hasFoundInfo = false;
        for(int i = 0; i < _emojiCharadesColorDefinitions.Count; i++)
        {
            if(_emojiCharadesColorDefinitions[i].emojiCharadesColor == subcategoryColor)
            {
                hasFoundInfo = true;
                emojiCategory = _emojiCharadesColorDefinitions[i];
                break;
            }
        }

        if(hasFoundInfo == false)
        {
            Debug.LogError(string.Format("No color info defined for {0}! Fix this in SubcategoryColorConfig.", subcategoryColor));
        }

        return emojiCategory;
    }

    #endregion public methods
}
