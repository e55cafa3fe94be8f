/*
 * Slides three top-bar elements (menu button, timer container, score container) off-screen and
 * back with DOTween. The first call to AnimateOut or AnimateIn runs Init, which records the
 * elements' current anchored positions as their home positions, so the layout at that moment is
 * where AnimateIn later returns them. AnimateOut moves each element along one axis to the spot of
 * its offscreen marker: menu and score move on X, and the timer moves on Y. The marker spot is
 * converted into the element's own anchored space by
 * RectTransformHelper.GetAdjustedAnchoredPosition.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GuesserTopBar : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected PauseMenuOpenButton _menuButton;
    [SerializeField]
    protected RectTransform _timerContainer;
    [SerializeField]
    protected RectTransform _scoreContainer;
    [SerializeField]
    protected RectTransform _menuButtonOffscreenPoint;
    [SerializeField]
    protected RectTransform _timerOffscreenPoint;
    [SerializeField]
    protected RectTransform _scoreOffscreenPoint;
    [Header("Outro Animation")]
    [SerializeField]
    protected float _menuOutroPreDelay;
    [SerializeField]
    protected float _menuOutroTime = 0.5f;
    [SerializeField]
    protected Ease _menuOutroEase = Ease.InExpo;
    [SerializeField]
    protected float _timerOutroPreDelay;
    [SerializeField]
    protected float _timerOutroTime = 0.5f;
    [SerializeField]
    protected Ease _timerOutroEase = Ease.InExpo;
    [SerializeField]
    protected float _scoreOutroPreDelay;
    [SerializeField]
    protected float _scoreOutroTime = 0.5f;
    [SerializeField]
    protected Ease _scoreOutroEase = Ease.InExpo;

    /// <summary>
    /// Home positions filled in by Init; they only hold real values once _initialized is true.
    /// </summary>
    protected Vector2 _originalMenuButtonAnchoredPos;
    protected Vector2 _originalTimerAnchoredPos;
    protected Vector2 _originalScoreAnchoredPos;
    protected bool _initialized;

    public void AnimateOut(bool animateImmediately = false)
    {
        // Lazy Init
        if (!_initialized)
        {
            Init();
        }

        // With a zero duration and no ease or delay, the elements jump straight to their offscreen
        // spots instead of sliding.
        if (animateImmediately)
        {
            _menuButton.image.rectTransform.DOAnchorPosX(RectTransformHelper.GetAdjustedAnchoredPosition(_menuButtonOffscreenPoint, _menuButton.image.rectTransform).x, 0);
            _timerContainer.DOAnchorPosY(RectTransformHelper.GetAdjustedAnchoredPosition(_timerOffscreenPoint, _timerContainer).y, 0);
            _scoreContainer.DOAnchorPosX(RectTransformHelper.GetAdjustedAnchoredPosition(_scoreOffscreenPoint, _scoreContainer).x, 0);
        }
        else
        {
            // Each element gets its own independent tween, so the three pre-delays can stagger the
            // exits.
            _menuButton.image.rectTransform.DOAnchorPosX(RectTransformHelper.GetAdjustedAnchoredPosition(_menuButtonOffscreenPoint, _menuButton.image.rectTransform).x, _menuOutroTime).SetEase(_menuOutroEase).SetDelay(_menuOutroPreDelay);
            _timerContainer.DOAnchorPosY(RectTransformHelper.GetAdjustedAnchoredPosition(_timerOffscreenPoint, _timerContainer).y, _timerOutroTime).SetEase(_timerOutroEase).SetDelay(_timerOutroPreDelay);
            _scoreContainer.DOAnchorPosX(RectTransformHelper.GetAdjustedAnchoredPosition(_scoreOffscreenPoint, _scoreContainer).x, _scoreOutroTime).SetEase(_scoreOutroEase).SetDelay(_scoreOutroPreDelay);
        }
    }

    public void AnimateIn()
    {
        // Lazy Init
        if (!_initialized)
        {
            Init();
        }

        // The way back reuses the outro durations, eases and delays, and restores only the axis
        // each element was moved on.
        _menuButton.image.rectTransform.DOAnchorPosX(_originalMenuButtonAnchoredPos.x, _menuOutroTime).SetEase(_menuOutroEase).SetDelay(_menuOutroPreDelay);
        _timerContainer.DOAnchorPosY(_originalTimerAnchoredPos.y, _timerOutroTime).SetEase(_timerOutroEase).SetDelay(_timerOutroPreDelay);
        _scoreContainer.DOAnchorPosX(_originalScoreAnchoredPos.x, _scoreOutroTime).SetEase(_scoreOutroEase).SetDelay(_scoreOutroPreDelay);
    }

    /// <summary>
    /// This must run before any tween moves the elements, or the recorded home positions would be
    /// offscreen ones.
    /// </summary>
    protected void Init()
    {
        _originalMenuButtonAnchoredPos = _menuButton.image.rectTransform.anchoredPosition;
        _originalTimerAnchoredPos = _timerContainer.anchoredPosition;
        _originalScoreAnchoredPos = _scoreContainer.anchoredPosition;
        _initialized = true;
    }
}
