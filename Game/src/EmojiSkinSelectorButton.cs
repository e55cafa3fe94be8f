using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Skin-tone button: highlights on hover and sends on request instead of on release.
/// </summary>
public class EmojiSkinSelectorButton : EmojiButton
{
    public System.Action<EmojiSkinSelectorButton> OnHighlightSkinTone = (_1) => { };
    public System.Action OnTouchDown = () => {};

    [SerializeField] protected Image _highlightBackground;

    public override void Init(EmojiDatabaseEntry emojiDatabaseEntry, Vector2 gridElementSize, bool loadEmojiImmediately = true)
    {
        base.Init(emojiDatabaseEntry, gridElementSize, loadEmojiImmediately);

        // Set the hit zone 
        Vector2 hitZoneSize = gridElementSize;
        // Hit zone is stretched vertically by the configured cancel distance.
        hitZoneSize.y *= TyperScreenConfig.Singleton().skinTonePopupVerticalCancelDistance;
        _hitZone.rectTransform.sizeDelta = hitZoneSize;
    }

    protected override void AnimateIn()
    {
        // Don't animate in from center (x, y) during tone selection because it looks weird
    }

    #region highlight logic
    public void Highlight()
    {
        // Animate as if pressed down to increase depth perception
        AnimatePointerOverIn(_pointerOverInEase);
        _highlightBackground.enabled = true;
    }

    public void Unhighlight()
    {
        AnimateReturnToNormalColor();
        AnimateReturnToNormal();
        _highlightBackground.enabled = false;
    }
    #endregion

    #region event handling
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (_interactable)
            OnHighlightSkinTone(this);
    }

    /// <summary>
    /// Highlight stays until another tone is highlighted.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        // Don't trigger pointer exit even because we don't want the button to spring back up again when unhighlighting
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if(_interactable)
        {
            base.OnPointerDown(eventData);
            OnTouchDown();
        }
    }
    #endregion

    /// <summary>
    /// Sends only while interactable.
    /// </summary>
    public void SendEmoji()
    {
        if (_interactable)
            OnEmojiButtonPressed(_emojiDisplay.emojiDatabaseEntry);
    }
}
