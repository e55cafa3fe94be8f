/*
 * Drives one emoji grid cell: a child EmojiDisplay shows the emoji, and pointer events play scale
 * and tint tweens on it. Init hooks the display's load event and keeps the button non-interactable
 * until the sprite arrives. HandleEmojiLoaded then unhooks itself, enables input and plays a
 * grow-and-settle entrance. Enter, down, up and exit each start a scale tween on the display's
 * rect, and down, up and exit also start a color tween on its image. Each kills the previous tween
 * of its kind first, so at most one of each is tracked. A click passes the shown entry to
 * OnEmojiButtonPressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


public class EmojiButton : RectTransformBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
	[Header("Configuration")]
	[SerializeField] protected float _pointerOverInTime = 0.5f;
	[SerializeField] protected Vector2 _pointerOverInScale = new Vector2(1.2f, 1.2f);
	[SerializeField] protected float _returnToNormalTime = 0.5f;
	[SerializeField] protected float _pointerDownInTime = 0.5f;
	[SerializeField] protected Vector2 _pointerDownInScale = new Vector2(0.8f, 0.8f);
	[SerializeField] protected float _pointerDownColorTime = 0.5f;
	[SerializeField] protected float _colorReturnToNormalTime = 0.5f;

	[Header("Animate In Settings")]
	[SerializeField] protected float _animateInScaleTime = 0.2f;
	[SerializeField] protected float _animateInMaxScale = 1.6f;

	[Header("References")]
	[SerializeField] protected Image _hitZone;
	[SerializeField] protected EmojiDisplay _emojiDisplay;

	[SerializeField] protected Ease _pointerOverInEase;
	[SerializeField] protected Ease _pointerOverFromDownEase;
	[SerializeField] protected Ease _returnToNormalEase;
	[SerializeField] protected Ease _pointerDownInEase;
	[SerializeField] protected Color _pointerDownColor;
	[SerializeField] protected Ease _pointerDownColorEase;
	[SerializeField] protected Ease _colorReturnToNormalEase;

	/// <summary>
	/// Kept so each new pointer scale tween can kill the one still running; the AnimateIn tweens on
	/// the button's own rect are not stored here.
	/// </summary>
	protected Tweener _activeScaleTween;
	protected Tweener _activeColorTween;
	/// <summary>
	/// True between enter and exit while interactable; OnPointerUp reads it to pick the hover scale
	/// or the normal scale.
	/// </summary>
	protected bool _pointerOver;
	protected bool _interactable = true;

	public bool interactable { get { return _interactable; } }

	/// <summary>
	/// Starts as an empty lambda so OnPointerClick can invoke it with no null check.
	/// </summary>
	public System.Action<EmojiDatabaseEntry> OnEmojiButtonPressed = emoji => { };

	/// <summary>
	/// Added straight to the display's event and never removed here, so the action runs on every
	/// later load, not just the first.
	/// </summary>
	public void SubscribeToOnEmojiDisplayLoadComplete(System.Action action) {
		_emojiDisplay.OnEmojiLoaded += action;
	}
	public virtual void Init(EmojiDatabaseEntry emojiDatabaseEntry, Vector2 gridElementSize, bool loadEmojiImmediately = true) {
		if (_emojiDisplay == null) {
			Debug.LogError("Need to attach and set reference to an EmojiDisplay child object to use for emoji rendering.");
		} else {
			// Subscribed before EmojiDisplay.Init, because an immediate load may raise
			// OnEmojiLoaded during that call.
			_emojiDisplay.OnEmojiLoaded += HandleEmojiLoaded;
			// Disabling also clears hover state and tweens the display back to scale 1 and white.
			SetInteractable(false);
			_emojiDisplay.Init(emojiDatabaseEntry, loadEmojiImmediately);
		}
		if (_hitZone == null) {
			Debug.LogError("Need set reference to a HitZone Image to use for hit detection.");
		} else {
			_hitZone.rectTransform.sizeDelta = gridElementSize;
		}
	}
	protected void HandleEmojiLoaded() {
		// Removes itself so later loads of the same display do not re-enable input or replay the
		// entrance.
		_emojiDisplay.OnEmojiLoaded -= HandleEmojiLoaded;
		SetInteractable(true);
		AnimateIn();
	}

	protected virtual void AnimateIn() {
		// Starts at zero, grows to _animateInMaxScale, then a second tween delayed by the same
		// time settles at 1; with defaults that is 0→1.6 over 0–0.2s, then 1.6→1 over 0.2–0.4s.
		transform.localScale = Vector3.zero;
		rectTransform.DOScale(_animateInMaxScale, _animateInScaleTime);
		rectTransform.DOScale(Vector3.one, _animateInScaleTime).SetDelay(_animateInScaleTime);
	}

	public virtual void ChangeEmoji(EmojiDatabaseEntry emojiDatabaseEntry) {
		_emojiDisplay.SetEmoji(emojiDatabaseEntry);
	}

    public bool HasSameEmoji(EmojiButton emojiButton)
    {
        // Both buttons need a display with an entry set, or Equals is called on null.
        return _emojiDisplay.emojiDatabaseEntry.Equals(emojiButton._emojiDisplay.emojiDatabaseEntry);
    }

    public virtual void SetInteractable(bool isInteractable) {
		_interactable = isInteractable;
		// Only disabling changes visuals; enabling just lets the next pointer event animate.
		if (!_interactable) {
			_pointerOver = false;
			AnimateReturnToNormalColor();
			AnimateReturnToNormal();
		}
	}

	public int GetGroupIndex() {
		return _emojiDisplay.emojiDatabaseEntry.indexOfCategory;
    }

    /// <summary>
    /// The tweener is handed to the caller and is not stored in _activeColorTween.
    /// </summary>
    public Tweener FadeTo(float alpha, float time) {
        return _emojiDisplay.emojiImage.DOFade(alpha, time);
    }

    #region Implement UI Interfaces

    public virtual void OnPointerEnter(PointerEventData eventData) {
		if (_interactable) {
			_pointerOver = true;
			AnimatePointerOverIn(_pointerOverInEase);
		}
	}

	public virtual void OnPointerExit(PointerEventData eventData) {
		if (_interactable) {
			_pointerOver = false;
			AnimateReturnToNormalColor();
			AnimateReturnToNormal();
		}
	}

	public virtual void OnPointerClick(PointerEventData eventData) {
		if (_interactable) {
			OnEmojiButtonPressed(_emojiDisplay.emojiDatabaseEntry);
		}
	}

	/// <summary>
	/// Press shrinks to _pointerDownInScale and tints toward _pointerDownColor at the same time.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData eventData) {
		if (_interactable) {
			AnimatePointerDownColorIn();
			AnimatePointerDownIn();
		}
	}

	/// <summary>
	/// Release always tints back to white; scale returns to the hover size with
	/// _pointerOverFromDownEase if the pointer is still over, otherwise to 1.
	/// </summary>
	public virtual void OnPointerUp(PointerEventData eventData) {
		if (_interactable) {
			AnimateReturnToNormalColor();
			if (_pointerOver) {
				AnimatePointerOverIn(_pointerOverFromDownEase);
			} else {
				AnimateReturnToNormal();
			}
		}
	}

	#endregion //Implement UI Interfaces

	#region Tween Methods

	/// <summary>
	/// Killed and cleared so the next scale tween starts from the current scale and no two fight
	/// over the same rect.
	/// </summary>
	protected void KillActiveScaleTween() {
		if (_activeScaleTween != null) {
			_activeScaleTween.Kill();
			_activeScaleTween = null;
		}
	}
	protected void KillActiveColorTween() {
		if (_activeColorTween != null) {
			_activeColorTween.Kill();
			_activeColorTween = null;
		}
	}

	protected void AnimatePointerOverIn(Ease animationEase) {
		KillActiveScaleTween();
		// Z stays 1 because the configured scale holds only x and y.
		_activeScaleTween = _emojiDisplay.rectTransform.DOScale(new Vector3(_pointerOverInScale.x, _pointerOverInScale.y, 1f), _pointerOverInTime).SetEase(animationEase);
	}
	protected void AnimateReturnToNormal() {
		KillActiveScaleTween();
		_activeScaleTween = _emojiDisplay.rectTransform.DOScale(1f, _returnToNormalTime).SetEase(_returnToNormalEase);
	}

	protected void AnimatePointerDownIn() {
		KillActiveScaleTween();
		_activeScaleTween = _emojiDisplay.rectTransform.DOScale(new Vector3(_pointerDownInScale.x, _pointerDownInScale.y, 1f), _pointerDownInTime).SetEase(_pointerDownInEase);
	}
	protected void AnimatePointerDownColorIn() {
		KillActiveColorTween();
		_activeColorTween = _emojiDisplay.emojiImage.DOColor(_pointerDownColor, _pointerDownColorTime).SetEase(_pointerDownColorEase);
	}
	protected void AnimateReturnToNormalColor() {
		KillActiveColorTween();
		_activeColorTween = _emojiDisplay.emojiImage.DOColor(Color.white, _colorReturnToNormalTime).SetEase(_colorReturnToNormalEase);
	}

	#endregion //Tween Methods
}
