/*
 * An asset type, created from the editor's asset menu, that holds a list of CustomEmoji entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CustomEmojiAtlas", menuName = "ScriptableObject/CustomEmojiAtlas")]
public class CustomEmojiAtlas : ScriptableObject
{
    public List<CustomEmoji> customEmojis;
}
