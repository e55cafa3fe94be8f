/*
 * Keyboard button that opens a skin-tone picker after being held. A press starts a timer that
 * Update advances; at the configured threshold the button asks the shared selector to open within
 * its parent's horizontal edges. While the picker is open, dragging beyond a dead zone turns on
 * highlighting and releasing sends the chosen emoji. A long press also suppresses the normal
 * click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EmojiKeyboardButtonSkinnable : EmojiKeyboardButton, IDragHandler
{
    protected EmojiSkinGroup _skinGroup;
    protected bool _heldDown;
    /// <summary>
    /// The counter is reset only on press, so OnPointerClick can still tell a long press from a tap
    /// afterward.
    /// </summary>
    protected float _holdCounter;

    protected bool _selectingSkinTone;
    protected Vector2 _dragDistance;
    protected bool _highlightingEnabled;

    private PointerEventData _prevPointerEventData;

    public override void Init(EmojiDatabaseEntry emojiDatabaseEntry, Vector2 gridElementSize, bool loadEmojiImmediately = true)
    {
        base.Init(emojiDatabaseEntry, gridElementSize, loadEmojiImmediately);
        _skinGroup = EmojiDatabase.Singleton().GetSkinGroupForDatabaseEntry(emojiDatabaseEntry);
    }

    public void SetSkinGroup(EmojiSkinGroup skinGroup)
    {
        _skinGroup = skinGroup;
    }

    private void Update()
    {
        if (_heldDown == true)
        {
            _holdCounter += Time.deltaTime;
            if (_holdCounter >= TyperScreenConfig.Singleton().secondsBeforeSkinTonePopup)
            {
                ActivateSkinTonePopup();
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (_interactable == true)
        {
            _prevPointerEventData = eventData;
            _heldDown = true;
            _holdCounter = 0;
            _dragDistance = Vector2.zero;
            _highlightingEnabled = false;
        }
    }

    /// <summary>
    /// Leaving the button cancels a pending hold, but not once the picker is open, so the press
    /// stays live while the pointer is elsewhere.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (_heldDown == true && _selectingSkinTone == false)
        {
            _heldDown = false;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        _heldDown = false;
        if (_selectingSkinTone == true)
        {
            UITyperGameplayScreen.Doubleton(_displayType).emojiSkinSelector.SendEmoji();
        }
    }

    /// <summary>
    /// Drag deltas add up as a vector, so back-and-forth motion cancels out. For example, with a
    /// dead zone of 20, deltas of (12,0), (6,8) and (2,0) reach (20,8), about 21.5 long, so
    /// highlighting starts on the third delta.
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
        if (_selectingSkinTone == true && _highlightingEnabled == false)
        {
            _dragDistance += eventData.delta;
            if (_dragDistance.magnitude >= TyperScreenConfig.Singleton().skinTonePopupDeadzoneRadius)
            {
                _highlightingEnabled = true;
                UITyperGameplayScreen.Doubleton(_displayType).emojiSkinSelector.EnableHighlighting();
            }
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (_holdCounter < TyperScreenConfig.Singleton().secondsBeforeSkinTonePopup)
        {
            base.OnPointerClick(eventData);
        }
    }

    public void EndSkinToneSelection()
    {
        _selectingSkinTone = false;
        _heldDown = false;
    }

    public void HandleSkinToneSelection(EmojiDatabaseEntry emojiDatabaseEntry)
    {
        ChangeEmoji(emojiDatabaseEntry);
    }

    protected void ActivateSkinTonePopup()
    {
        float leftLayoutVerticalSidebar = rectTransform.parent.GetComponent<RectTransform>().rect.xMin;
        float rightLayoutVerticalSidebar = rectTransform.parent.GetComponent<RectTransform>().rect.xMax;
        bool shouldUsePopup = UITyperGameplayScreen.Doubleton(_displayType).emojiSkinSelector.Activate(_skinGroup, leftLayoutVerticalSidebar, rightLayoutVerticalSidebar, this);

        if (shouldUsePopup == true)
        {
            // Ending the press before setting the flag keeps OnPointerUp from sending an emoji
            // now. It also clears _heldDown, so Update stops opening the popup.
            OnPointerUp(_prevPointerEventData);
            _selectingSkinTone = true;
        }
        else
        {
            // When the selector declines, clearing the hold stops Update from retrying on every
            // frame.
            EndSkinToneSelection();
        }
    }
}
