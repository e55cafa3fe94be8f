/*
 * Pop-up that lets the player choose a skin tone for a skinnable keyboard button. Activate opens
 * it only when closed, positions it above the button, builds the grid in EmojiSkinGridContainer,
 * places the thumb panel and fades in a screen overlay. Hovering only records the button until the
 * first touch down enables highlighting; after that each hover highlights at once, with sound.
 * SendEmoji or the pointer leaving the selector calls Deactivate, which unhooks the calling
 * button, tells it selection ended and fades out, disabling the objects once the overlay fade
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class EmojiSkinSelector : RectTransformBehaviour, IPointerExitHandler
{
    [Header("References")]
    [SerializeField] protected EmojiSkinGridContainer _emojiSkinGridContainer;
    [SerializeField] protected RectTransform _thumbPanel;
    [SerializeField] protected Image _screenOverlay;

    [Header("Configuration")]
    [SerializeField] protected float _thumbPanelMinPosX;
    [SerializeField] protected float _thumbPanelMaxPosX;

    [Header("Animations")]
    [SerializeField] protected float _fadeInTime;

    public EmojiSkinGridContainer emojiSkinGridContainer { get { return _emojiSkinGridContainer; } }

    protected EmojiSkinSelectorButton _currEmojiSkinButton;
    protected EmojiSkinSelectorButton _hoveredOverEmojiSkinButton;
    protected int _hoveredOverEmojiSkinToneButtonIndex;
    protected int _hoveredOverEmojiSkinToneButtonListCount;
    protected EmojiKeyboardButtonSkinnable _callingButton;
    protected bool _skinSelectorIsOpen;
    protected bool _highlightingEnabled;
    protected bool _initialized;
    protected float _screenOverlayOpacity;

    /// <summary>
    /// Keeps the overlay's authored alpha as the fade-in target, then zeroes it so the first open
    /// fades up from transparent.
    /// </summary>
    protected void Init()
    {
        _initialized = true;

        _screenOverlayOpacity = _screenOverlay.color.a;
        Color overlayColor = _screenOverlay.color;

        overlayColor.a = 0f;
        _screenOverlay.color = overlayColor;
    }

    /// <summary>
    /// Populates the skin selector and turns it on
    /// </summary>
    public bool Activate(EmojiSkinGroup skinGroup,
                        float xLeftBorder,
                        float xRightBorder,
                        EmojiKeyboardButtonSkinnable callingButton)
    {
        bool activated = false;
        // A call while already open does nothing and returns false.
        if (!_skinSelectorIsOpen)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
            AudioManager.Singleton().gameplay.OpenSkinTonePopout_TyperOnly();
            gameObject.SetActive(true);
            _skinSelectorIsOpen = true;
            _callingButton = callingButton;
            // Paired with the unsubscribe in Deactivate, so the released skin tone only reaches
            // the button that opened the selector.
            _emojiSkinGridContainer.OnEmojiSkinButtonReleased += _callingButton.HandleSkinToneSelection;

            // Set this object's position to exactly above the calling button. +Y is up at an offset of the relative height
            Vector2 adjustedAnchorPos = RectTransformHelper.GetAdjustedAnchoredPosition(callingButton.rectTransform, rectTransform);
            // Y sits above the button by its height times the relative-height setting, e.g. height
            // 100 and 1.2 give 120; x keeps its current value and horizontal placement is left to
            // the container.
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, adjustedAnchorPos.y + callingButton.rectTransform.sizeDelta.y * TyperScreenConfig.Singleton().skinTonePopupRelativeHeight);

            _emojiSkinGridContainer.BuildGridFromSkinGroup(skinGroup, adjustedAnchorPos, xLeftBorder, xRightBorder, this, callingButton);
            PlaceThumbPanel(callingButton.rectTransform);
            _screenOverlay.gameObject.SetActive(true);
            AnimateIn();

            activated = true;
        }

        return activated;
    }

    protected void PlaceThumbPanel(RectTransform callingButtonTransform)
    {
        Vector2 anchorPos = RectTransformHelper.GetAdjustedAnchoredPosition(callingButtonTransform, _thumbPanel);
        // Keeps the thumb panel under the button but within its limits, e.g. x 900 with max 800
        // becomes 800.
        anchorPos.x = Mathf.Clamp(anchorPos.x, _thumbPanelMinPosX, _thumbPanelMaxPosX);
        anchorPos.y = _thumbPanel.anchoredPosition.y;
        _thumbPanel.anchoredPosition = anchorPos;
    }

    public void EnableHighlighting()
    {
        // Only the first call highlights the remembered hover; later calls do nothing until
        // Deactivate resets the flag.
        if(!_highlightingEnabled)
        {
            _highlightingEnabled = true;
            HighlightEmojiSkinButton(_hoveredOverEmojiSkinButton, true, _hoveredOverEmojiSkinToneButtonIndex, _hoveredOverEmojiSkinToneButtonListCount);
        }
    }
    

    // An emojiSkinButton has been hovered over
    public void TryHighlightEmojiSkinButton(EmojiSkinSelectorButton emojiSkinButton, int buttonIndex, int buttonListLength)
    {
        if (_highlightingEnabled)
        {
            HighlightEmojiSkinButton(emojiSkinButton, true, buttonIndex, buttonListLength);
        }
        else
        {
            // Before highlighting is enabled, hovers are only stored so EnableHighlighting can
            // apply the latest one.
            _hoveredOverEmojiSkinButton = emojiSkinButton;
            _hoveredOverEmojiSkinToneButtonIndex = buttonIndex;
            _hoveredOverEmojiSkinToneButtonListCount = buttonListLength;
        }
    }

    public void HighlightEmojiSkinButton(EmojiSkinSelectorButton emojiSkinButton, bool playSound, int buttonIndex, int buttonListLength)
    {
        // Only one button stays highlighted at a time.
        if (_currEmojiSkinButton != null)
            _currEmojiSkinButton.Unhighlight();
        
        if (playSound)
            AudioManager.Singleton().gameplay.HighlightSkinToneButton_TyperOnly(buttonIndex, buttonListLength);

        _currEmojiSkinButton = emojiSkinButton;
        _currEmojiSkinButton.Highlight();
    }

    // Send the highlighted emoji and close the selector
    public void SendEmoji()
    {
        // With nothing highlighted the selector still closes, just without sending.
        if (_currEmojiSkinButton != null)
            _currEmojiSkinButton.SendEmoji();

        Deactivate();
    }

    public void Deactivate()
    {
        // Makes repeated closes, e.g. a send followed by pointer exit, run the teardown once.
        if (_skinSelectorIsOpen)
        {
            _skinSelectorIsOpen = false;
            _emojiSkinGridContainer.OnEmojiSkinButtonReleased -= _callingButton.HandleSkinToneSelection;
            _highlightingEnabled = false;
            _callingButton.EndSkinToneSelection();

            AnimateOut();
        }
    }

    #region animation
    protected void AnimateIn()
    {
        if (!_initialized)
            Init();
        
        // Animate overlay
        _screenOverlay.DOKill();
        _screenOverlay.DOFade(_screenOverlayOpacity, _fadeInTime);

        // Animate Skin Grid
        _emojiSkinGridContainer.AnimateIn(_fadeInTime);
    }

    protected void AnimateOut()
    {
        // The objects are disabled only when the overlay fade ends, so the fade-out stays visible.
        _screenOverlay.DOFade(0f, _fadeInTime).OnComplete(HandleAnimateOutComplete);
        _emojiSkinGridContainer.Deactivate(_fadeInTime);
    }

    protected void HandleAnimateOutComplete()
    {
        _screenOverlay.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    #endregion

    #region event handling
    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the selector's area cancels the choice without sending.
        Deactivate();
    }
    #endregion
}
