/*
 * Shows the row of skin-tone variants for one skinnable emoji, placed above the calling keyboard
 * button and kept inside the given horizontal borders. EmojiSkinSelector calls
 * BuildGridFromSkinGroup and then AnimateIn to open it, and Deactivate to close it. Hovering a
 * button goes through the selector's highlight logic, and touching down on any button makes the
 * selector send the highlighted emoji. Released buttons are re-raised through
 * OnEmojiSkinButtonReleased, which the selector hooks to the calling button while it is open.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EmojiSkinGridContainer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected CanvasGroup _canvasGroup;
    [SerializeField] protected RectTransform _selectorBackground;
    [SerializeField] protected GameObject _thumbPanelMask;
    [SerializeField] protected RectTransform _goldenEmojiPos;
    [SerializeField] protected EmojiSkinGrid _emojiSkinGrid;

    [Header("Animations")]
    [SerializeField] protected float _animateInDistance;
    [SerializeField] protected float _animateInTime;
    [SerializeField] protected Ease _animateInEase;
    
    public System.Action<EmojiDatabaseEntry> OnEmojiSkinButtonReleased = (_1) => { };

    protected EmojiSkinSelector _emojiSkinSelector;
    protected List<EmojiSkinSelectorButton> _skinButtons = new List<EmojiSkinSelectorButton>();
    protected Vector2 _originalAnchoredPos;
    protected bool _initialized;

    /// <summary>
    /// Runs once, lazily, on the first build so the authored anchored position is captured before
    /// any later moves change it.
    /// </summary>
    protected void Init()
    {
        _initialized = true;

        // Starts hidden and lowered by _animateInDistance, the pose AnimateIn tweens away from.
        _canvasGroup.alpha = 0;
        _originalAnchoredPos = rectTransform.anchoredPosition;
        rectTransform.anchoredPosition = new Vector2(_originalAnchoredPos.x, _originalAnchoredPos.y - _animateInDistance);
    }

    /// <summary>
    /// Given a grid element size and target position, build a grid of skin tone selectors for each skin tone
    /// and animate into the target position.
    /// </summary>
    public void BuildGridFromSkinGroup(EmojiSkinGroup skinGroup, 
                                       Vector2 targetPos, 
                                       float xLeftBorder,
                                       float xRightborder,
                                       EmojiSkinSelector emojiSkinSelector,
                                       EmojiKeyboardButtonSkinnable callingButton)
    {
        // Init must run before FitWithinScreen, which reads _originalAnchoredPos.
        if (!_initialized)
            Init();

        _canvasGroup.blocksRaycasts = true;

        // Rebuilding removes the previous group's buttons and handlers first.
        ClearGrid();
        _emojiSkinSelector = emojiSkinSelector;
        FitWithinScreen(targetPos, xLeftBorder, xRightborder);

        List<EmojiDatabaseEntry> emojiEntries = skinGroup.entryList;
        for (int i = 0; i < emojiEntries.Count; i++)
        {
            // The first entry of the skin group is treated as the golden emoji and gets its own
            // slot instead of a place in the grid.
            bool isGoldenEmoji = i == 0;
            EmojiSkinSelectorButton button = AddSkinEmojiButton(emojiEntries[i], isGoldenEmoji);
            button.OnHighlightSkinTone += HandleHighlightSkinTone;
            button.OnTouchDown += HandleTappedEmojiSkinButton;
            // The variant matching the calling button's current emoji starts highlighted,
            // silently; the -1 indices are only used for sound, which is off here.
            if (callingButton.HasSameEmoji(button))
                _emojiSkinSelector.HighlightEmojiSkinButton(button, false, -1, -1);
        }
    }

    protected void FitWithinScreen(Vector2 targetPos, float xLeftBorder, float xRightborder)
    {
        // Find actual left and right edges of this skin container
        RectTransform _rectTransform = this.rectTransform;
        // (1 - pivot.x) * width is the distance from the pivot to the right edge, and pivot.x *
        // width the distance to the left edge; e.g. pivot 0.5 and width 200 give 100 each.
        float containerLeftEdgeDistFromAnchor = (1f - _rectTransform.pivot.x) * _rectTransform.rect.width;
        float containerRightEdgeDistFromAnchor = _rectTransform.pivot.x * _rectTransform.rect.width;

        // Check if container will go off the screen right away; move it if so
        if (targetPos.x + containerLeftEdgeDistFromAnchor > xRightborder)
        {
            // Equals xRightborder minus that distance: with targetPos.x 500, distance 100 and
            // border 550, the right edge would be at 600, so x moves to 450.
            targetPos.x = targetPos.x - (targetPos.x + containerLeftEdgeDistFromAnchor - xRightborder);
        }
        else if (targetPos.x - containerRightEdgeDistFromAnchor < xLeftBorder)
        {
            // Likewise pulls the left edge back to xLeftBorder, e.g. x 50, distance 100, border 0
            // gives x 100.
            targetPos.x = targetPos.x - ((targetPos.x - containerRightEdgeDistFromAnchor) - xLeftBorder);
        }

        // Set target position
        targetPos.y = _originalAnchoredPos.y;
        // Only x follows the target; y is reset to the captured original.
        rectTransform.anchoredPosition = targetPos;
    }

    protected EmojiSkinSelectorButton AddSkinEmojiButton(EmojiDatabaseEntry emojiDatabaseEntry, bool isGoldenEmoji)
    {
        EmojiSkinSelectorButton emojiButton = Object.Instantiate(TyperScreenConfig.Singleton().skinButtonPrefab);

        // Initialize it with information
        emojiButton.Init(emojiDatabaseEntry, _emojiSkinGrid.GetGridSize());

        // Instantiate button as child
        if (isGoldenEmoji)
        {
            // The golden button is laid out from _goldenEmojiPos through the helper rather than
            // being parented into the grid's layout.
            RectTransformHelper.CopyFromRectTransform(emojiButton.rectTransform, _goldenEmojiPos);
        }
        else
        {
            emojiButton.rectTransform.SetParent(_emojiSkinGrid.GetRectTransform(), false);
        }

        // Listen for when the button is pressed
        emojiButton.OnEmojiButtonPressed += HandleEmojiSkinButtonReleased;

        _skinButtons.Add(emojiButton);

        return emojiButton;
    }

    public void Deactivate(float fadeTime)
    {
        // Stops the fading container from catching touches while it closes; BuildGridFromSkinGroup
        // turns this back on.
        _canvasGroup.blocksRaycasts = false;
        AnimateOut(fadeTime);
    }

    #region animation
    public void AnimateIn(float fadeTime)
    {
        // Animate opacity & position
        _canvasGroup.DOFade(1f, fadeTime);
        // From() tweens from the lowered y up to the current y, over _animateInTime, while opacity
        // uses fadeTime.
        rectTransform.DOAnchorPosY(_originalAnchoredPos.y - _animateInDistance, _animateInTime).From().SetEase(_animateInEase);
    }

    protected void AnimateOut(float fadeTime)
    {
        // Animate opacity & position
        _canvasGroup.DOFade(0f, fadeTime);
        // Slides back down to the lowered y over the same time as the fade.
        rectTransform.DOAnchorPosY(_originalAnchoredPos.y - _animateInDistance, fadeTime);
    }
    #endregion

    #region clear grid
    public void ClearGrid()
    {
        for (int i = 0; i < _skinButtons.Count; i++)
        {
            _skinButtons[i].OnHighlightSkinTone -= HandleHighlightSkinTone;
            _skinButtons[i].OnTouchDown -= HandleTappedEmojiSkinButton;
            // Removing the handlers before destroying keeps stale buttons from reaching the
            // selector.
            Object.Destroy(_skinButtons[i].gameObject);
        }
        _skinButtons.Clear();
        _emojiSkinGrid.ClearGrid();
    }
    #endregion

    #region event handling
    protected void HandleHighlightSkinTone(EmojiSkinSelectorButton emojiSkinButton)
    {
        // Index and count are passed so the selector can pick a highlight sound by position in the
        // row.
        _emojiSkinSelector.TryHighlightEmojiSkinButton(emojiSkinButton, _skinButtons.IndexOf(emojiSkinButton), _skinButtons.Count);
    }

    protected void HandleEmojiSkinButtonReleased(EmojiDatabaseEntry emojiDatabaseEntry)
    {
        OnEmojiSkinButtonReleased(emojiDatabaseEntry);
    }

    protected void HandleTappedEmojiSkinButton()
    {
        // A touch down turns on highlighting, which highlights the last hovered button, then sends
        // whatever is highlighted and closes.
        _emojiSkinSelector.EnableHighlighting();
        _emojiSkinSelector.SendEmoji();
    }
    #endregion
}
