/*
 * Holds one image and the emoji database entry it shows. It asks the EmojiDatabase singleton to
 * load the sprite either at once or through a queue. The database answers through EmojiHasLoaded,
 * which shows the sprite and raises OnEmojiLoaded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
public class EmojiDisplay : RectTransformBehaviour {
	[Header("References")]
	[SerializeField] protected Image _emojiImage;

	protected bool _init;
	protected EmojiDatabaseEntry _emojiDatabaseEntry;
	public System.Action OnEmojiLoaded = () => { };

	#region Properties
	public Image emojiImage { get { return _emojiImage; } }
	public EmojiDatabaseEntry emojiDatabaseEntry { get { return _emojiDatabaseEntry; } }

    #endregion //Properties

	/// <summary>
	/// Runs only once: a second call logs an error and keeps the old entry, so later changes go
	/// through SetEmoji.
	/// </summary>
	public virtual void Init(EmojiDatabaseEntry emojiDatabaseEntry, bool loadEmojiImmediately = true) {
		if (!_init) {
			SetEmoji(emojiDatabaseEntry, loadEmojiImmediately);
			_init = true;
		} else {
			Debug.LogError("This " + GetType().ToString() + " has already been Init!");
        }
    }

	public virtual void SetEmoji(EmojiDatabaseEntry emojiDatabaseEntry, bool loadEmojiImmediately = true) {
		_emojiDatabaseEntry = emojiDatabaseEntry;
		if (loadEmojiImmediately) {
			EmojiDatabase.Singleton().LoadEmojiDisplayImmediately(this);
		} else {
			// Stays hidden while queued; EmojiHasLoaded turns it back on with the new sprite.
			_emojiImage.enabled = false;
			EmojiDatabase.Singleton().QueueEmojiDisplayToLoad(this);
        }
    }

	public virtual void EmojiHasLoaded(Sprite emojiSprite) {
		_emojiImage.enabled = true;
		_emojiImage.sprite = emojiSprite;
		OnEmojiLoaded();
    }
}
