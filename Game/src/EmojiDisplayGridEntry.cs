/*
 * Base class for an emoji shown in a display grid. It carries a display ID and an anchor to
 * follow, and each Update moves it toward the anchor's position and matching size. Tween helpers
 * scale it in and out, fade it and shrink it; scaling out destroys both the entry and its anchor.
 */
using UnityEngine;
using DG.Tweening;

public abstract class EmojiDisplayGridEntry : EmojiDisplay
{
    /// <summary>
    /// This counter is shared by every entry type, and the first generated ID is 0.
    /// </summary>
    protected static int _lastGeneratedID = -1;
    protected int _displayID;
    public int displayID { get { return this._displayID; } }

    protected EmojiGridAnchor _trackedGridAnchor;
    public EmojiGridAnchor trackedGridAnchor { get { return this._trackedGridAnchor; } }

    [Header("Typing Animations")]
    [SerializeField] protected float _animateInTime;
    [SerializeField] protected float _animateOutTime;
    [SerializeField] protected float _fadeOutTime;

    protected bool _currentlyTracking = true;
    public System.Action OnFadeOutComplete = delegate { };

    /// <summary>
    /// If incrementing wraps past int.MaxValue into negative values, the counter restarts at 0.
    /// </summary>
    public static int GenerateUniqueEmojiDisplayID()
    {
        _lastGeneratedID++;
        if (_lastGeneratedID < 0)
        {
            _lastGeneratedID = 0;
        }
        return _lastGeneratedID;
    }

    /// <summary>
    /// The ID is only taken while _init is false, so re-initialising keeps the existing ID but
    /// still switches the anchor.
    /// </summary>
    public void Init(EmojiDatabaseEntry emojiDatabaseEntry, EmojiGridAnchor gridAnchor, int newDisplayID)
    {
        if (_init == false)
        {
            _displayID = newDisplayID;
        }
        _trackedGridAnchor = gridAnchor;
        base.Init(emojiDatabaseEntry);
    }

    public void Init(EmojiDatabaseEntry emojiDatabaseEntry, EmojiGridAnchor gridAnchor)
    {
        Init(emojiDatabaseEntry, gridAnchor, GenerateUniqueEmojiDisplayID());
    }

    /// <summary>
    /// This overload only logs an error and does not initialise anything, so entries must be
    /// initialised with an anchor.
    /// </summary>
    public override void Init(EmojiDatabaseEntry emojiDatabaseEntry, bool loadEmojiImmediately = true)
    {
        Debug.LogError("Must choose an EmojiGridAnchor to track when Initializing EmojiDisplayGridEntry objects.");
    }

    /// <summary>
    /// The size delta is converted between the two parents' scales so the entry looks the same size
    /// as its anchor. For example, an anchor 100 wide under a parent scaled 0.5, followed by an
    /// entry whose parent is scaled 1, gives a width of 50. Without trackInstantly, each call
    /// covers a fixed fraction of the remaining distance.
    /// </summary>
    public void TrackGridAnchor(bool trackInstantly = false)
    {
        if (_currentlyTracking == true && _trackedGridAnchor != null)
        {
            // Force Canvas to Update
            if (trackInstantly == true)
            {
                Canvas.ForceUpdateCanvases();
            }

            // Determine Equivalent Size delta
            Vector3 anchorParentScale = _trackedGridAnchor.rectTransform.parent.lossyScale;
            Vector3 currentParentScale = rectTransform.parent.lossyScale;
            Vector2 newSizeDelta = new Vector2(_trackedGridAnchor.rectTransform.sizeDelta.x * (anchorParentScale.x / currentParentScale.x), _trackedGridAnchor.rectTransform.sizeDelta.y * (anchorParentScale.y / currentParentScale.y));

            // Determine equivalent Position
            Vector3 finalDestination = _trackedGridAnchor.rectTransform.position;

            // Lerp either Instantly or Progressively per frame
            if (trackInstantly == true)
            {
                rectTransform.sizeDelta = newSizeDelta;
                rectTransform.position = finalDestination;
            }
            else
            {
                rectTransform.sizeDelta = Vector2.Lerp(rectTransform.sizeDelta, newSizeDelta, TyperScreenConfig.Singleton().displayPanelEmojiLerpRate);
                rectTransform.position = Vector3.Lerp(rectTransform.position, finalDestination, TyperScreenConfig.Singleton().displayPanelEmojiLerpRate);
            }
        }
    }

    public void DisableTracking()
    {
        _currentlyTracking = false;
    }

    public void ScaleIn()
    {
        // From() makes the tween start at a flattened height and grow back to the current scale.
        transform.DOScale(new Vector3(1, 0, 1), _animateInTime).From();
    }

    public void ScaleOut()
    {
        transform.DOScale(new Vector3(0, 0, 0), _animateOutTime).OnComplete(HandleScaleOutComplete);
    }

    private void HandleScaleOutComplete()
    {
        Destroy(_trackedGridAnchor.gameObject);
        Destroy(gameObject);
    }

    public Tweener FadeOut()
    {
        return FadeOut(_fadeOutTime);
    }

    public Tweener FadeOut(float fadeTime, float delay = 0)
    {
        return _emojiImage.DOFade(0, fadeTime).
            SetDelay(delay).
            OnComplete(HandleFadeOutComplete);
    }

    private void HandleFadeOutComplete()
    {
        OnFadeOutComplete();
    }

    public void SetTransparent(float opacity)
    {
        Color newColor = _emojiImage.color;
        newColor.a = opacity;
        _emojiImage.color = newColor;
    }

    public void SetOpaque(float animateTime)
    {
        _emojiImage.DOFade(1, animateTime);
    }

    /// <summary>
    /// Returns the tween so callers can sequence it. Unlike ScaleOut, it destroys nothing.
    /// </summary>
    public Tweener ShrinkEmoji(float duration)
    {
        return rectTransform.DOScale(Vector3.zero, duration);
    }

    public void Update()
    {
        TrackGridAnchor();
    }
}
