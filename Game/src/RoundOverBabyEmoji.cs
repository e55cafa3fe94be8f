/*
 * Round-over emoji view whose SetEmoji only swaps the sprite on its referenced Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundOverBabyEmoji : RectTransformBehaviour
{
	[Header ("References")]
	[SerializeField] protected Image _emoji;
	
	// Public Methods
	public void SetEmoji( Sprite emojiSprite )
	{
		_emoji.sprite = emojiSprite;
	}
}
