using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scriptable object that holds indices to an object list of emojis.
/// Reference by a CharacterCard as an image option
/// Data for association to objects, so on upgrading the game to new emojis
/// these special association lists won't be destroyed
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/EmojiImageSelector_SO", fileName = "EmojiImageSelector_SO")]
[System.Serializable]
public class EmojiImageSelector_SO : ScriptableObject
{
	[SerializeField]
	public List<string> characterEmojiSelections;

	/// <summary>
	/// Range with int arguments excludes the upper bound, so any entry can be picked; an empty list
	/// throws. Loaded sprites are not tracked for unloading.
	/// </summary>
	public Sprite GetRandomEmojiImage()
	{
		int index = UnityEngine.Random.Range(0, characterEmojiSelections.Count);
		
		Sprite emojiImage = Resources.Load<Sprite>(characterEmojiSelections[index]);

		return emojiImage;
	}
}
