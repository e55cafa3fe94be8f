/*
 * Slides a popup vertically in and out of view by moving the content of an external scroll rect,
 * together with a scrim fade and a scaled close button, and lets the user dismiss it by swiping or
 * by dragging it near a screen edge. Setup runs once, from EnterScreen or Start, whichever comes
 * first. It subscribes to the scroll rects' drag events, parks the content offscreen below and
 * starts the slide-in. An optional internal scroll rect inside the popup hands an ongoing drag to
 * the external one when it runs out of scroll, and takes the drag back when the user reverses.
 * Closing waits for a DOTween scrim fade and, for swipe exits, also for a per-frame position check
 * in Update before raising OnPopupClosed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Popup windows that slide into screen view to take control
/// </summary>
public class UISlidingPopup : UICenterablePopup {
    /// <summary>
    /// How the current drag on the external scroll rect began. None means idle; Free means it
    /// started on the popup itself; Upward or Downward means it was handed over from the internal
    /// scroll rect, which limits which swipes close the popup.
    /// </summary>
    protected enum PopupSlideMotion {
        None,
        Free,
        Upward,
        Downward,
    }

    [Header("References")]
    [SerializeField] protected SlidingPopupScrollRect _externalPopupScrollRect  = default;
    [SerializeField] protected Image                  _scrim                    = default;
    [SerializeField] protected CanvasGroup            _scrollRectCanvasGroup    = default;
    [SerializeField] [Tooltip("Optional, only for popups that have scrolling content inside them.")]
    protected SlidingPopupScrollRect _internalPopupScrollRect = default;
    [SerializeField] protected float _closeButtonInPreDelay = default;

    /// <summary>
    /// Guards Setup so the subscriptions and the offscreen placement happen only once, even though
    /// both EnterScreen and Start call it.
    /// </summary>
    protected bool _setup = false;
    protected Color _cachedScrimColor = default;
    protected Color _scrimInvisibleColor = default;
    protected PopupSlideMotion _externalSlideMotion = PopupSlideMotion.None;
    /// <summary>
    /// Content position when the current external drag started; used to judge drag direction and to
    /// snap back when the drag is returned to the internal scroll rect.
    /// </summary>
    protected Vector2 _externalDragStartAnchoredPosition = default;

    protected bool _openAndActive = false;
    public bool openAndActive { get { return _openAndActive; } }

    /// <summary>
    /// _introingPopup blocks a second intro while one is running. _outroingPopup stops
    /// DoOutroAnimation from starting again once closing has begun, and together with
    /// _velocityBasedOutro it switches on the Update-driven exit.
    /// </summary>
    protected bool _introingPopup = false;
    protected bool _outroingPopup = false;
    protected bool _velocityBasedOutro = false;
    protected bool _upwardOutro = false;
    /// <summary>
    /// Two completion flags for the outro; OnPopupClosed fires only when the second of them is
    /// cleared.
    /// </summary>
    protected bool _waitingOnDOTweenOutro = default;
    protected bool _waitingOnVelocityOutro = default;

    [Header("Config")]
    [SerializeField] protected ButtonSound _closeSound                    = ButtonSound.Back;
    [SerializeField] protected float       _closeButtonInTime             = 0.333f;
    [SerializeField] protected float       _closeButtonOutTime            = 0.125f;
    [SerializeField] protected Ease        _closeButtonEase               = Ease.InOutExpo;
    [SerializeField] protected float       _scrimInTime                   = 0.333f;
    [SerializeField] protected float       _scrimOutTime                  = 0.125f;
    [SerializeField] protected float       _popupInTime                   = 0.333f;
    [SerializeField] protected Ease        _popupInEase                   = Ease.OutExpo;
    [SerializeField] protected float       _popupOutTime                  = 0.125f;
    [SerializeField] protected Ease        _popupOutEase                  = Ease.Linear;
    /// <summary>
    /// Minimum release speed that triggers a velocity-based exit, in canvas units per second,
    /// estimated from the last pointer delta.
    /// </summary>
    [SerializeField] protected float       _exitTriggerSwipeSpeed         = 600f;
    /// <summary>
    /// Velocity-based exits accelerate at _exitAcceleration until they reach this speed; the upward
    /// exit uses the same values with the sign flipped.
    /// </summary>
    [SerializeField] protected float       _downwardExitVelocityGoal      = -10000f;
    [SerializeField] protected float       _exitAcceleration              = -60000f;
    /// <summary>
    /// Fraction of the screen height, measured in from an edge, within which a released popup
    /// closes towards that edge; see PopupWithinScreenEdgeExitRange.
    /// </summary>
    [SerializeField] [Range(0f, 1f)]    protected float       _exitScreenEdgeDistancePercentage = 0.125f;
    [SerializeField] [Range(0f, 1000f)] protected float       _internalScrollSensitivity        = 32f;

    [Header("Config: Disable/Enable")]
    [SerializeField] protected float _disabledHidePosY      = 1700f;
    [SerializeField] protected float _disabledOutFadeTime   =  0.333f;
    [SerializeField] protected Ease  _disabledOutFadeEase   = Ease.OutQuint;
    [SerializeField] protected float _enabledInFadeTime     =  0.333f;
    [SerializeField] protected Ease  _enabledInFadeEase     = Ease.Linear;

    protected Vector3 _closeButtonCachedVisibleScale = default;

    public override void EnterScreen(ScreenFlowState screenFlowState) {
        // Zero sensitivity stops scroll-wheel input from moving the popup itself, while the
        // internal scroll rect keeps its configured scrolling.
        _externalPopupScrollRect.scrollSensitivity = 0;
        if (_internalPopupScrollRect != null) {
            _internalPopupScrollRect.scrollSensitivity = _internalScrollSensitivity;
        }

        _backgroundLayers.Add(_scrim.rectTransform);
        
        base.EnterScreen(screenFlowState);        
        Setup();
    }    

    public override void DisableScreen() {
        base.DisableScreen();
        SetInteractable(false);
        DoDisableAnimation();
    }

    protected void DoDisableAnimation() {
        // Unrestricted lets the content sit at _disabledHidePosY without the scroll rect pulling
        // it back. The slide uses the intro time and ease, while the fade uses the disable
        // settings.
        _externalPopupScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        _externalPopupScrollRect.content.DOAnchorPosY(_disabledHidePosY, _popupInTime, false).SetEase(_popupInEase);
        _scrollRectCanvasGroup.DOFade(0f, _disabledOutFadeTime).SetEase(_disabledOutFadeEase);
        AnimateCloseButtonOut();
    }

    public override void EnableScreen() {
        base.EnableScreen();
        DoEnableAnimation();
    }

    protected void DoEnableAnimation() {
        _externalPopupScrollRect.content.DOAnchorPosY(0f, _popupInTime, false).SetEase(_popupInEase);
        // Input is restored only once the fade back to full opacity finishes.
        _scrollRectCanvasGroup.DOFade(1f, _enabledInFadeTime).SetEase(_enabledInFadeEase).OnComplete(SetInteractableTrue);
        AnimateCloseButtonIn();
    }

    protected void SetInteractableTrue() {
        SetInteractable(true);
    }

    protected void Setup() {
        if (!_setup) {
            SetInteractable(false);

            // These handlers drive swipe-to-close and the hand-off between the two scroll rects;
            // ExitScreen removes the same set.
            _externalPopupScrollRect.OnBeginDragAction += HandleExternalContentBeginDrag;
            _externalPopupScrollRect.OnDragAction += HandleExternalPopupDragged;
            _externalPopupScrollRect.OnEndDragAction += HandleExternalContentEndDrag;
            _externalPopupScrollRect.OnBackgroundClicked += HandleBackgroundClicked;

            if (_internalPopupScrollRect != null) {
                _internalPopupScrollRect.OnBeginDragAction += HandleInternalContentBeginDrag;
                _internalPopupScrollRect.OnDragAction += HandleInternalContentDragged;
            }

            _cachedScrimColor = _scrim.color;
            _scrimInvisibleColor = new Color(_cachedScrimColor.r, _cachedScrimColor.g, _cachedScrimColor.b, 0);
            _scrim.color = _scrimInvisibleColor;
            if (_closeButton != null) {
                _closeButtonCachedVisibleScale = _closeButton.image.rectTransform.localScale;
                _closeButton.transform.localScale = new Vector3(0, 0, 0);
            }

            // Unrestricted so the scroll rect does not clamp the offscreen content back into view
            // before the intro tween moves it to 0; HandleIntroComplete later switches to Elastic.
            _externalPopupScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            _externalPopupScrollRect.content.anchoredPosition = GenerateOffscreenPlacementValue();

            _setup = true;

            DoIntroAnimation();
        }
    }

    protected virtual void Start() {
        Setup();
    }

    /// <summary>
    /// Drives a velocity-based outro. Each frame it pushes the external scroll rect's vertical
    /// velocity towards the exit speed and reports the outro done once the content passes the
    /// offscreen position for that direction. In a downward exit with default values at deltaTime
    /// 0.016, each frame adds -960, clamped to [-10000, 0], so from rest the cap is reached after
    /// 11 frames, and any upward velocity is cut to at most 0 at once.
    /// </summary>
    protected void Update() {
        float deltaTime = Time.deltaTime;
        if (_outroingPopup && _velocityBasedOutro) {
            if (!_upwardOutro) {
                if (_externalPopupScrollRect.velocity.y > _downwardExitVelocityGoal) {
                    _externalPopupScrollRect.velocity = new Vector2(
                        _externalPopupScrollRect.velocity.x,
                        Mathf.Clamp(_externalPopupScrollRect.velocity.y + _exitAcceleration * deltaTime,
                                    _downwardExitVelocityGoal, 0f)
                    );
                }
                if (_externalPopupScrollRect.content.anchoredPosition.y <= GenerateOffscreenPlacementValue(_upwardOutro).y) {
                    HandleVelocityOutroComplete();
                }
            } else {
                // Upward mirror: subtracting the negative acceleration raises the velocity by 960
                // per frame at the same deltaTime, clamped to [0, 10000].
                if (_externalPopupScrollRect.velocity.y < (-1f)*_downwardExitVelocityGoal) {
                    _externalPopupScrollRect.velocity = new Vector2(
                        _externalPopupScrollRect.velocity.x,
                        Mathf.Clamp(_externalPopupScrollRect.velocity.y - _exitAcceleration * deltaTime,
                                    0f, (-1)*_downwardExitVelocityGoal)
                    );
                }
                if (_externalPopupScrollRect.content.anchoredPosition.y >= GenerateOffscreenPlacementValue(_upwardOutro).y) {
                    HandleVelocityOutroComplete();
                }
            }
        }
    }

    /// <summary>
    /// Removes the handlers added in Setup before base.ExitScreen runs.
    /// </summary>
    public override void ExitScreen() {
        _externalPopupScrollRect.OnBeginDragAction -= HandleExternalContentBeginDrag;
        _externalPopupScrollRect.OnDragAction -= HandleExternalPopupDragged;
        _externalPopupScrollRect.OnEndDragAction -= HandleExternalContentEndDrag;
        _externalPopupScrollRect.OnBackgroundClicked -= HandleBackgroundClicked;

        if (_internalPopupScrollRect != null) {
            _internalPopupScrollRect.OnBeginDragAction -= HandleInternalContentBeginDrag;
            _internalPopupScrollRect.OnDragAction -= HandleInternalContentDragged;
        }

        base.ExitScreen();
    }

    protected void DoIntroAnimation() {
        if (!_introingPopup) {
            _introingPopup = true;
            AnimateCloseButtonIn();
            _scrim.DOColor(_cachedScrimColor, _scrimInTime);
            _externalPopupScrollRect.content.DOAnchorPosY(0f, _popupInTime, false)
                                            .SetEase(_popupInEase).OnComplete(HandleIntroComplete);
        }
    }

    protected void AnimateCloseButtonIn() {
        if (_closeButton != null) {
            _closeButton.transform.DOScale(_closeButtonCachedVisibleScale, _closeButtonInTime)
                                  .SetEase(_closeButtonEase).SetDelay(_closeButtonInPreDelay);
        }
    }

    protected virtual void HandleIntroComplete() {
        // Elastic from now on, so a released drag that does not close the popup springs back to
        // its resting position.
        _externalPopupScrollRect.movementType = ScrollRect.MovementType.Elastic;
        _introingPopup = false;
        SetInteractable(true);
    }

    /// <summary>
    /// Starts closing in one of four ways: tweened or velocity-driven, and downward or upward. A
    /// tweened close finishes on the scrim fade alone, because _waitingOnVelocityOutro starts
    /// false. A velocity close also needs Update to see the content pass the offscreen mark.
    /// </summary>
    protected virtual void DoOutroAnimation(bool velocityBased = false, bool animateUpward = false) {
        if (!_outroingPopup) {
            AudioManager.Singleton().nonGameplay.ButtonPress(_closeSound, _displayType);

            _outroingPopup = true;
            _velocityBasedOutro = velocityBased;
            _upwardOutro = animateUpward;

            _waitingOnVelocityOutro = velocityBased;
            _waitingOnDOTweenOutro = true;

            SetInteractable(false);
            _externalPopupScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            _externalPopupScrollRect.decelerationRate = 10f;

            AnimateCloseButtonOut();

            // Raising the scrim time to the larger of the close-button and popup out times means
            // the scrim callback, which marks the DOTween half as done, cannot fire before those
            // tweens finish, since they start in the same call. For example, scrim 0.1 with popup
            // 0.125 becomes 0.125.
            if (_scrimOutTime < _closeButtonOutTime ||
                _scrimOutTime < _popupOutTime) {
                Debug.LogError("Scrim out time should never be smaller than both _closeButtonOutTime and _popupOutTime. Modifying runtime value.");
                if (_closeButtonOutTime > _popupOutTime) { _scrimOutTime = _closeButtonOutTime; }
                else { _scrimOutTime = _popupOutTime; }
            }
            _scrim.DOColor(_scrimInvisibleColor, _scrimOutTime).OnComplete(HandleDOTweenOutroComplete);

            // In a velocity close the scroll rect's own movement carries the content away, so no
            // position tween is added.
            if (!_velocityBasedOutro) {
                _externalPopupScrollRect.content.DOAnchorPosY(GenerateOffscreenPlacementValue(animateUpward).y, _popupOutTime, false)
                                            .SetEase(_popupOutEase);
            }
        }
    }

    protected void AnimateCloseButtonOut() {
        if (_closeButton != null) {
            _closeButton.transform.DOScale(0f, _closeButtonOutTime).SetEase(_closeButtonEase);
        }
    }

    /// <summary>
    /// Whichever of this handler and HandleVelocityOutroComplete runs second raises OnPopupClosed
    /// and then HandleGeneralOutroComplete.
    /// </summary>
    protected void HandleDOTweenOutroComplete() {
        _waitingOnDOTweenOutro = false;

        if (!_waitingOnVelocityOutro) {
            OnPopupClosed.Invoke();
            HandleGeneralOutroComplete();
        }
    }

    protected void HandleVelocityOutroComplete() {
        _waitingOnVelocityOutro = false;

        if (!_waitingOnDOTweenOutro) {
            OnPopupClosed.Invoke();
            HandleGeneralOutroComplete();
        }
    }

    /// <summary>
    /// Empty hook for subclasses, called after OnPopupClosed when an outro finishes.
    /// </summary>
    protected virtual void HandleGeneralOutroComplete() {}

    protected override void HandleCloseButtonPressed() {
        DoOutroAnimation(false, false);
    }

    protected virtual void HandleBackgroundClicked(PointerEventData eventData) {
        DoOutroAnimation(false, false);
    }

    protected void HandleExternalContentBeginDrag(PointerEventData eventData, Vector2 scrollPosition) {
        // Reacts only when the drag belongs to the external scroll rect, either from the start or
        // after a hand-off from the internal one; an Upward or Downward value set by that hand-off
        // is kept.
        if (eventData.pointerDrag == _externalPopupScrollRect.gameObject) {
            _externalDragStartAnchoredPosition = _externalPopupScrollRect.content.anchoredPosition;
            if (_externalSlideMotion != PopupSlideMotion.Downward && _externalSlideMotion != PopupSlideMotion.Upward) {
                _externalSlideMotion = PopupSlideMotion.Free;
            }
            _externalPopupScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        }
    }

    protected void HandleExternalPopupDragged(PointerEventData eventData, Vector2 scrollPosition) {
        EvaluateDragFocusChange_ExternalToInternal(eventData);
    }

    protected void HandleExternalContentEndDrag(PointerEventData eventData, Vector2 scrollPosition) {
        // Release speed is the last frame's pointer delta divided by deltaTime. For example,
        // delta.y -15 at 0.016 s gives -937.5, which passes the default 600, so a Free drag leaves
        // downward by velocity. A drag handed over as Downward or Upward only exits by speed in
        // that same direction; any other release falls through to the edge check.
        if (_externalSlideMotion == PopupSlideMotion.Free &&
            Mathf.Abs(eventData.delta.y / Time.deltaTime) >= _exitTriggerSwipeSpeed) {
            OnUserDragOutro();
            DoOutroAnimation(true, eventData.delta.y > 0);
            return;
        }
        if (_externalSlideMotion == PopupSlideMotion.Downward &&
            (eventData.delta.y / Time.deltaTime) <= ((-1f)*_exitTriggerSwipeSpeed)) {
            OnUserDragOutro();
            DoOutroAnimation(true, false);
            return;
        }
        if (_externalSlideMotion == PopupSlideMotion.Upward &&
            (eventData.delta.y / Time.deltaTime) >= _exitTriggerSwipeSpeed) {
            OnUserDragOutro();
            DoOutroAnimation(true, true);
            return;
        }
        // Slow releases close with a tween if the popup ended near the bottom edge, which is
        // checked first, or near the top edge. Otherwise the drag state is cleared and Elastic
        // movement springs the popup back.
        if (PopupWithinScreenEdgeExitRange()) {
            OnUserDragOutro();
            DoOutroAnimation();
        } else if (PopupWithinScreenEdgeExitRange(true)) {
            OnUserDragOutro();
            DoOutroAnimation(false, true);
        } else {
            _externalSlideMotion = PopupSlideMotion.None;
            _externalPopupScrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
    }

    /// <summary>
    /// Empty hook for subclasses, called just before any drag-triggered outro starts.
    /// </summary>
    protected virtual void OnUserDragOutro() {}

    protected void EvaluateDragFocusChange_ExternalToInternal(PointerEventData eventData) {
        // Precedence groups this as (Downward and …) or (Upward and …). After a hand-off, once the
        // content is back at or beyond its drag start position and the finger reverses, control
        // returns to the internal scroll rect. The upward test allows 0.0001 above the start
        // rather than exactly 0.
        if (_externalSlideMotion == PopupSlideMotion.Downward &&
            ((_externalPopupScrollRect.content.anchoredPosition.y - _externalDragStartAnchoredPosition.y >= 0) &&
             eventData.delta.y > 0) ||
            _externalSlideMotion == PopupSlideMotion.Upward &&
            ((_externalPopupScrollRect.content.anchoredPosition.y - _externalDragStartAnchoredPosition.y <= 0.0001f) &&
             eventData.delta.y < 0)) {
            
            ChangeScrollFocus_ExternalToInternal(eventData);
        }
    }

    protected void ChangeScrollFocus_ExternalToInternal(PointerEventData eventData) {
        // Only reached with Upward or Downward, which are set solely by a hand-off from the
        // internal scroll rect, so _internalPopupScrollRect is non-null here. Restoring the start
        // position removes any offset the external drag added.
        _externalSlideMotion = PopupSlideMotion.None;
        eventData.pointerDrag = _internalPopupScrollRect.gameObject;
        _internalPopupScrollRect.OnBeginDrag(eventData);
        _externalPopupScrollRect.content.anchoredPosition = _externalDragStartAnchoredPosition;
    }

    protected void HandleInternalContentBeginDrag(PointerEventData eventData, Vector2 scrollPosition) {
        EvaluateDragFocusChange_InternalToExternal(eventData, scrollPosition);
    }

    protected void HandleInternalContentDragged(PointerEventData eventData, Vector2 scrollPosition) {
        EvaluateDragFocusChange_InternalToExternal(eventData, scrollPosition);
    }

    protected void EvaluateDragFocusChange_InternalToExternal(PointerEventData eventData, Vector2 scrollPosition) {
        // Hands the drag to the external scroll rect when the internal one sits at an end of its
        // range and the finger keeps pushing past it. A y of 1 or more with a downward delta gives
        // Downward; a y at or below 0.0001 with an upward delta gives Upward.
        if (scrollPosition.y >= 1f && eventData.delta.y < 0) {
            ChangeScrollFocus_InternalToExternal(eventData, PopupSlideMotion.Downward);
        } else if (scrollPosition.y <= 0.0001f && eventData.delta.y > 0) {
            ChangeScrollFocus_InternalToExternal(eventData, PopupSlideMotion.Upward);
        }
    }

    protected void ChangeScrollFocus_InternalToExternal(PointerEventData eventData, PopupSlideMotion slideMotion) {
        _externalSlideMotion = slideMotion;
        // Redirecting pointerDrag makes the event system send the rest of this pointer's drag
        // events to the external scroll rect.
        eventData.pointerDrag = _externalPopupScrollRect.gameObject;
        _externalPopupScrollRect.OnBeginDrag(eventData);
    }

    /// <summary>
    /// blocksRaycasts also stops pointer hits on the popup while it is not interactable, so drags
    /// and clicks during intro, outro or disable do not reach it.
    /// </summary>
    protected void SetInteractable(bool interactable) {
        _openAndActive = interactable;
        this.SetInteractivity(interactable);
        _scrollRectCanvasGroup.interactable = interactable;
        _scrollRectCanvasGroup.blocksRaycasts = interactable;
    }

    /// <summary>
    /// Bottom case with popup height 800, anchored y 0 and canvas height 1920: -400 - 0 - 960 =
    /// -1360, so with the popup centred on its anchored position its top edge lands at -960, the
    /// canvas bottom. The top case gives 1360. The current content x is kept.
    /// </summary>
    protected Vector2 GenerateOffscreenPlacementValue(bool offscreenTop = false) {
        float popupHeight            = _popupWindow.sizeDelta.y;
        float popupAnchorPos         = _popupWindow.anchoredPosition.y;
        float screenHeight           = UIManager.Doubleton(_displayType).canvasRectTransform.sizeDelta.y;
        // popup anchored position identifies pivot/center, take height and divide by two to get edge,
        // subtract center from edge to get over
        float newYValue;
        if (!offscreenTop) {
            newYValue   = -1f*popupHeight/2f - popupAnchorPos - screenHeight/2f;
        } else {
            newYValue   = popupHeight/2f - popupAnchorPos + screenHeight/2f;
        }
        return new Vector2(_externalPopupScrollRect.content.anchoredPosition.x, newYValue);
    }

    /// <summary>
    /// Compares the popup's current y, its anchored y plus the content offset, against a line set
    /// _exitScreenEdgeDistancePercentage of the height in from each edge. With height 1920 and
    /// 0.125 the line is 960 - 240 = 720, so the bottom check passes at -720 or lower and the top
    /// check at 720 or higher.
    /// </summary>
    protected bool PopupWithinScreenEdgeExitRange(bool screenTop = false) {
        float popupAnchorPos        = _popupWindow.anchoredPosition.y;
        float popupVerticalPos      = popupAnchorPos + _externalPopupScrollRect.content.anchoredPosition.y;
        float screenHeight          = UIManager.Doubleton(_displayType).canvasRectTransform.sizeDelta.y;
        float screenVerticalExitLoc = screenHeight/2f - screenHeight*_exitScreenEdgeDistancePercentage;
        if (!screenTop) {
            return popupVerticalPos <= -1f*screenVerticalExitLoc;
        } else {
            return popupVerticalPos >= screenVerticalExitLoc;
        }
    }
}
