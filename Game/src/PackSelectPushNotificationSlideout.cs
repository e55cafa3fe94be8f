/*
 * Slides a push-notification panel between Open, Closed and Disabled, either snapping or tweening
 * with DOTween. A layout element acting as a buffer grows or shrinks to make room for the panel
 * beside the pack scroller. Init caches the open positions and buffer size as laid out, asks the
 * subclass for the starting state, and may queue a delayed forced open. During each tween the
 * scroller's canvas group is disabled and its normalized scroll position is reapplied every frame;
 * KillAnimation and the finish callbacks re-enable it. One instance per display type is kept in
 * static fields for Doubleton lookup.
 */
using System;
using System.Diagnostics;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;

public abstract class PackSelectPushNotificationSlideout : RectTransformBehaviour
{
    public enum State
    {
        Disabled,
        Open,
        Closed,
    }

    #region Protected Fields
    [Header("References")]
    [SerializeField] protected UnityEngine.UI.Image _parallaxBackgroundImage;
    [SerializeField] protected RectTransform _offscreenAnchor;
    [SerializeField] protected RectTransform _parallaxAnimationStartAnchor;
    [SerializeField] protected RectTransform _packScrollShrinkAnchor;
    [SerializeField] protected UnityEngine.UI.LayoutElement _slideoutBufferLayoutElement;
    [SerializeField] protected DisplayDeviceMenuScrollRect _packScrollRect;
    [SerializeField] protected CanvasGroup _packScrollerCanvasGroup;
    [SerializeField] protected FollowerWithBoundaries _slideoutFollower;
    
    [SerializeField] protected AnimationCurve _openSlideInCurve;
    [SerializeField] protected AnimationCurve _closeSlideOutCurve;

    protected Vector2 _finalSlideoutPosition;
    protected Vector2 _finalParallaxBackgroundPosition;

    protected float _cachedSlideoutBufferPreferredSize;

    protected State _state;
    protected Sequence _animation;
    /// <summary>
    /// Set in Init. Deinit clears it only while it still points at the same instance.
    /// </summary>
    protected static PackSelectPushNotificationSlideout _doubletonPrimary;
    protected static PackSelectPushNotificationSlideout _doubletonSecondary;
    #endregion // Protected Fields

    #region Properties
    public State state { get { return _state; } }
    #endregion // Properties

    #region Events
    /// <summary>
    /// Raised as the slideout moves or the buffer changes, and after snaps to Open or Closed; the
    /// default is a no-op.
    /// </summary>
    public Action OnScrollerAnimationFrameUpdate = () => {};
    #endregion // Events

    #region Public Methods
    public virtual void Init(SOLBEZODisplayType displayType)
    {
        SetDisplayType(displayType);
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }

        // These must be captured before ChangeState. Snapping to Closed or Disabled moves the
        // panel to the offscreen anchor and zeroes the buffer, so caching afterward would lose the
        // open values.
        _finalSlideoutPosition = this.rectTransform.anchoredPosition;
        _finalParallaxBackgroundPosition = _parallaxBackgroundImage.rectTransform.anchoredPosition;

        _cachedSlideoutBufferPreferredSize = GetBufferPreferredSize();

        bool shouldForceOpenAnimation;
        // The subclass picks the state, and its out flag requests a one-time animated open.
        var intendedState = DetermineInitializationState(out shouldForceOpenAnimation);
        ChangeState(intendedState, false);

        if (shouldForceOpenAnimation)
        {
            // The panel snaps to the intended state first, then animates open after
            // _animateOnInitPreDelay (0.15 s by default). The sequence is kept in _animation, so
            // any later snap or animation kills it.
            _animation = DOTween.Sequence();
            _animation.AppendInterval(_animateOnInitPreDelay);
            _animation.AppendCallback(ForceOpenPushNotificationSlideout);
            RegisterTween(_animation);
        }

        // With an active pass, only the follower component is removed from this object.
        if (PassManager.Singleton().HasActivePass() && _slideoutFollower != null)
        {
            Destroy(_slideoutFollower);
        }
    }

    public virtual void ReEvaluateCurrentState()
    {       
        bool unused;
        var intendedState = DetermineInitializationState(out unused);

        // If this is a forced open scenario, make it go back into the open state, so that scroll rect resizes properly.
        if (unused)
        {
            ForceOpenPushNotificationSlideout();
        }
    }

    public virtual void Deinit()
    {
        // The identity check keeps a newer instance registered for the same display type from
        // being cleared.
        if (_displayType == SOLBEZODisplayType.Primary && _doubletonPrimary == this) 
        {
            _doubletonPrimary = null;
        }
        else if (_displayType == SOLBEZODisplayType.Secondary && _doubletonSecondary == this)
        {
            _doubletonSecondary = null;
        }
    }

    protected void ForceOpenPushNotificationSlideout()
    {
        // Animates open, then records that the forced open happened and reports the open to
        // analytics.
        ChangeState(PackSelectPushNotificationSlideout.State.Open, true);
        // Flag the Global Data Manager to make this forced open animation a one-time occurrence.
        GlobalDataManager.Singleton().SerializePushNotificationSlideoutForcedOpen();
        AnalyticsManager.Singleton().OpenedPackSelectPushNotificationSlideout(true);
    }

    public virtual void SnapToOpen()
    {
        SetState(State.Open);
        
        // Stops any running tween and, if one was running, re-enables the scroller before the
        // snap.
        KillAnimation();

        gameObject.SetActive(true);
        rectTransform.anchoredPosition = _finalSlideoutPosition;
        _parallaxBackgroundImage.rectTransform.anchoredPosition = _finalParallaxBackgroundPosition;
        SetBufferPreferredSize(_cachedSlideoutBufferPreferredSize);
        
        // SnapToClosed raises this too, but SnapToDisabled does not.
        OnScrollerAnimationFrameUpdate();
    }

    public virtual void SnapToClosed()
    {
        SetState(State.Closed);
        KillAnimation();
        
        SetDisabledAndClosedSharedSnapValues();
        gameObject.SetActive(false);
        
        OnScrollerAnimationFrameUpdate();
    }

    public virtual void SnapToDisabled()
    {
        SetState(State.Disabled);
        KillAnimation();
        
        SetDisabledAndClosedSharedSnapValues();
        gameObject.SetActive(false);
    }

    protected virtual void SetDisabledAndClosedSharedSnapValues()
    { 
        rectTransform.anchoredPosition = _offscreenAnchor.anchoredPosition;
        _parallaxBackgroundImage.rectTransform.anchoredPosition = _parallaxAnimationStartAnchor.anchoredPosition;
        SetBufferPreferredSize(0f);
    }

    public virtual void AnimateToOpen()
    {
        SetState(State.Open);
        gameObject.SetActive(true);

        KillAnimation();

        LockPackSelectScrollerForAnim();

        _animation = DOTween.Sequence();
        // AppendCallback fires when the longest joined tween ends. Slide and parallax take
        // _openSlideInTime (1 s by default), while the buffer takes its own duration (0.5 s by
        // default), so the callback fires at 1 s. Scroll restoring is hooked only to the slide
        // tween.
        _animation.Append(rectTransform.DOAnchorPos(_finalSlideoutPosition, _openSlideInTime)
            .SetEase(_openSlideInCurve)
            .OnUpdate(HandleScrollerAnimationFrameUpdate));
        _animation.Join(_parallaxBackgroundImage.rectTransform.DOAnchorPos(_finalParallaxBackgroundPosition, _openSlideInTime)
            .SetEase(_openSlideInCurve));
        _animation.Join(AnimateBufferSizeTo(_cachedSlideoutBufferPreferredSize));
        _animation.AppendCallback(HandleOpenAnimationFinished);

        RegisterTween(_animation);
    }

    protected Tweener AnimateBufferSizeTo(float target)
    {
        // Tweens from the current preferred size, so an interrupted animation continues from where
        // it stopped. Duration and ease come from _openScrollShrinkValues whether the buffer is
        // opening or closing.
        return DOTween.To(GetBufferPreferredSize, SetBufferPreferredSize, target, _openScrollShrinkValues.duration)
            .SetEase(_openScrollShrinkValues.ease);
    }

    protected void SetBufferPreferredSize(float preferredSize)
    {
        // In the Input role the buffer takes space vertically through its height; in other roles
        // it uses width.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            _slideoutBufferLayoutElement.preferredHeight = preferredSize;
        }
        else
        {
            _slideoutBufferLayoutElement.preferredWidth = preferredSize;
        }
    }

    protected float GetBufferPreferredSize()
    {
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            return _slideoutBufferLayoutElement.preferredHeight;
        }

        return _slideoutBufferLayoutElement.preferredWidth;
    }

    public virtual void AnimateToClosed()
    {
        SetState(State.Closed);
        GenerateSlideOutAnimation();
    }

    public virtual void AnimateToDisabled()
    {
        SetState(State.Disabled);
        GenerateSlideOutAnimation();
    }

    protected virtual void GenerateSlideOutAnimation()
    {
        KillAnimation();

        LockPackSelectScrollerForAnim();

        _animation = DOTween.Sequence();
        _animation.Append(rectTransform.DOAnchorPos(_offscreenAnchor.anchoredPosition, _closeSlideOutTime)
            .SetEase(_closeSlideOutCurve)
            .OnUpdate(HandleScrollerAnimationFrameUpdate));
        _animation.Join(_parallaxBackgroundImage.rectTransform.DOAnchorPos(_parallaxAnimationStartAnchor.anchoredPosition, _closeSlideOutTime)
            .SetEase(_closeSlideOutCurve));
        _animation.Join(AnimateBufferSizeTo(0f));
        _animation.AppendCallback(HandleCloseAnimationFinished);

        RegisterTween(_animation);
    }

    protected virtual void HandleCloseAnimationFinished()
    {
        // The panel is deactivated only after the slide-out completes, so it stays visible while
        // leaving.
        gameObject.SetActive(false);
        UnlockPackSelectScrollerAfterAnim();
        OnScrollerAnimationFrameUpdate();
    }

    protected virtual void HandleOpenAnimationFinished()
    {
        UnlockPackSelectScrollerAfterAnim();
        OnScrollerAnimationFrameUpdate();
    }

    protected void LockPackSelectScrollerForAnim()
    {
        _packScrollerCanvasGroup.interactable = false;
        _packScrollerCanvasGroup.blocksRaycasts = false;
        // Cached when the lock starts; HandleScrollerAnimationFrameUpdate reapplies these every
        // frame so the buffer resize does not move the scroller from where it was.
        _cachedScrollPosition.x = _packScrollRect.horizontalNormalizedPosition;
        _cachedScrollPosition.y = _packScrollRect.verticalNormalizedPosition;
    }

    protected void HandleScrollerAnimationFrameUpdate()
    {
        _packScrollRect.horizontalNormalizedPosition = _cachedScrollPosition.x;
        _packScrollRect.verticalNormalizedPosition = _cachedScrollPosition.y;
        OnScrollerAnimationFrameUpdate();
    }

    protected void UnlockPackSelectScrollerAfterAnim()
    {
        _packScrollerCanvasGroup.interactable = true;
        _packScrollerCanvasGroup.blocksRaycasts = true;
    }

    protected void KillAnimation()
    {
        if (_animation != null)
        {
            // Killing a sequence skips its remaining callbacks, so the finish handlers will not
            // unlock the scroller; it is unlocked here instead.
            _animation.Kill();
            _animation = null;
            UnlockPackSelectScrollerAfterAnim();
        }
    }

    protected virtual void SetState(State state)
    {
        _state = state;
    }

    public void ChangeState(State state, bool animate) 
    {
        // Any state other than Open or Closed is treated as Disabled, in both the animated and the
        // snapped branch.
        if (animate)
        {
            if (state == State.Open)
            {
                AnimateToOpen();
            }
            else if (state == State.Closed)
            {
                AnimateToClosed();
            }
            else
            {
                AnimateToDisabled();
            }
        }
        else
        {
            if (state == State.Open)
            {
                SnapToOpen();
            }
            else if (state == State.Closed)
            {
                SnapToClosed();
            }
            else
            {
                SnapToDisabled();
            }
        }
    }

    public static PackSelectPushNotificationSlideout Doubleton(SOLBEZODisplayType myDisplayType)
    {
        // Any display type other than Primary maps to the secondary slot. The result is null when
        // no instance is initialised for that slot.
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }
    #endregion // Public Methods

    #region Protected Methods
    protected abstract SOLBEZODeviceRole GetDeviceRole();
    protected abstract State DetermineInitializationState(out bool shouldForceOpenAnimation);
    #endregion // Protected Methods

    #region Open/Close Configuration
    [Header("Open Animation")]
    [SerializeField] protected float _animateOnInitPreDelay = 0.15f;
    [SerializeField] protected float _openSlideInTime = 1.0f;
    [SerializeField] protected DOTweenValues _openScrollShrinkValues = new DOTweenValues(0.5f, Ease.InOutSine);

    [Header("Close Animation")]
    [SerializeField] protected float _closeSlideOutTime = 1.0f;
    [SerializeField] protected DOTweenValues _closeScrollExpandValues = new DOTweenValues(0.5f, Ease.InOutSine);
    #endregion // Open/Close Configuration

    #region Obsolete Manual Scroll Contents Animation State
    protected Vector2 _cachedScrollPosition = new Vector2();
    #endregion // Obsolete Manual Scroll Contents Animation State
}
