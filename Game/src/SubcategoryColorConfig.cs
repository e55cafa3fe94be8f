/*
 * Resolves subcategory colours through a shared palette, either directly from a colour value or by
 * finding a subcategory's position in a trivia pack. Primary-colour helpers wrap both lookups.
 * Awake sets the static instance.
 */
using UnityEngine;

public class SubcategoryColorConfig : MonoBehaviour
{
    [SerializeField] protected ColorPalette _colorPalette;

    protected static SubcategoryColorConfig _singleton;

    public EmojiCharadesColorDefinition GetColorDefinition(TriviaPack triviaPack, string currentSubCategory)
    {
        EmojiCharadesColorDefinition colorDefinition = new EmojiCharadesColorDefinition();
        bool foundMatch = false;
        // Matches by exact string equality and stops at the first hit, so a repeated subcategory
        // name always resolves to its first position.
        for (int i = 0; i < triviaPack.subCategories.Count; i++)
        {
            if (triviaPack.subCategories[i] == currentSubCategory)
            {
                foundMatch = true;
                // Assumes the pack's colour list is index-aligned with subCategories: the
                // subcategory at index 2 uses colour index 2.
                colorDefinition = _colorPalette.GetColorDefinition(triviaPack.GetSubCategoryColors()[i]);
                break;
            }
        }

        if (!foundMatch)
        {
            // When nothing matches, the error is logged and the freshly constructed definition is
            // returned instead, so callers still receive a value.
            Debug.LogErrorFormat("Could not find subcategory {0} for category {1}!", currentSubCategory, triviaPack.packName);
        }
        
        return colorDefinition;
    }

    public EmojiCharadesColorDefinition GetColorDefinition(EmojiCharadesColor subcategoryColor)
    {
        return _colorPalette.GetColorDefinition(subcategoryColor);
    }

    public Color GetPrimaryColor(TriviaPack triviaPack, string currentSubCategory)
    {
        return GetColorDefinition(triviaPack, currentSubCategory).primaryColor;
    }

    public Color GetPrimaryColor(EmojiCharadesColor subcategoryColor)
    {
        return GetColorDefinition(subcategoryColor).primaryColor;
    }

    protected void Awake()
    {
        _singleton = this;
    }

    public static SubcategoryColorConfig Singleton()
    {
        return _singleton;
    }
}
