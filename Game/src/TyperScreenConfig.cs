/*
 * Scene singleton of emoji keyboard tuning for the typer screen: button prefabs, typing limits,
 * lerp rate, skin-tone popup timing and geometry, and keyboard size presets. Awake sets the static
 * instance, and the last awakened one wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class TyperScreenConfig : MonoBehaviour
{
    [Header("References")]
    public EmojiKeyboardButton keyboardButtonPrefab;
    public EmojiKeyboardButtonSkinnable keyboardSkinSelectorButtonPrefab;
    public EmojiSkinSelectorButton skinButtonPrefab;

    protected static TyperScreenConfig _singleton;

    [Header("Emoji Keyboard")]
    public int maximumTypedEmoji = 8;
    public float displayPanelEmojiLerpRate = 0.3f;
    public float secondsBeforeSkinTonePopup = 0.3f;
    public float skinTonePopupRelativeHeight = 1.25f;
    public float skinTonePopupVerticalCancelDistance = 4.0f;
    [Tooltip("The distance from the original touch position that must be traveled to override the skin tone popup's auto-select and enable drag-to-select behavior.")]
    public float skinTonePopupDeadzoneRadius = 20;
    public List<KeyboardSizePreset> keyboardSizePresets = new List<KeyboardSizePreset>();

    protected void Awake()
    {
        _singleton = this;
    }

    public int GetKeyboardSizeLimit()
    {
        // Uses the last preset's rows times columns; for example, 4 rows and 8 columns give 32. An
        // empty list indexes -1 and throws ArgumentOutOfRangeException.
        return keyboardSizePresets[keyboardSizePresets.Count - 1].rows * keyboardSizePresets[keyboardSizePresets.Count - 1].columns;
    }

    public static TyperScreenConfig Singleton()
    {
        return _singleton;
    }
}
