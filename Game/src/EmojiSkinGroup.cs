using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of emojis that can be applied to an character card as a skin.
/// </summary>
[System.Serializable]
public class EmojiSkinGroup
{
	/// <summary>
	/// Matches on both category and in-category indices, so two entries with the same pair count as
	/// the same emoji.
	/// </summary>
	public List<EmojiDatabaseEntry> entryList = new List<EmojiDatabaseEntry>();

	public bool ContainsEmoji(EmojiDatabaseEntry entry)
	{
		for(int i = 0; i < entryList.Count; i++)
		{
			if(entryList[i].indexOfCategory == entry.indexOfCategory &&
				entryList[i].indexWithinCategory == entry.indexWithinCategory)
			{
				return true;
			}
		}

		return false;
	}
}
