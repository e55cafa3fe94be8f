/*
 * Shows either an emoji sprite or a player photo in one slot; each setter activates its own view
 * and hides the other, so the last call decides which one is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudEmojiDisplay : RectTransformBehaviour {
    [Header("References")]
    [SerializeField]
    protected Image _emoji;
    [SerializeField]
    protected PlayerPhotoDisplay _playerPhotoDisplay;

    public void SetEmoji(Sprite emojiSprite ) {
        _playerPhotoDisplay.gameObject.SetActive(false);
        _emoji.gameObject.SetActive(true);
        _emoji.sprite = emojiSprite;
    }

    public void SetPlayerPhotoDisplay(PlayerData playerData, SOLBEZODisplayType displayType, TeamDefinition teamDefinition) {
        _playerPhotoDisplay.gameObject.SetActive( true );
        _emoji.gameObject.SetActive(false);
        // The photo view is activated before Init runs on it.
        _playerPhotoDisplay.Init( playerData,displayType,teamDefinition);
    }
}
