/*
 * Shows a popup by scaling its window up from zero while a scrim fades in, and closes it by
 * scaling the window and close button back to zero while the scrim fades out. EnterScreen caches
 * the resting window scale, the scrim colour and the close-button scale, zeroes them, then starts
 * the intro. The enable/disable pair and the outro reuse those cached values, so EnterScreen has
 * to run before them. Input stays off during every animation and is switched back on from a tween
 * callback only while _enabled is still true, so leaving or disabling the screen mid-intro keeps
 * the popup non-interactive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIScalingPopup : UICenterablePopup {
    [Header("References (UIScalingPopup)")]
    [SerializeField] protected Image _scrim = default;
    [SerializeField] protected CanvasGroup _windowCanvasGroup = default;
    [SerializeField] protected float _closeButtonInPreDelay = default;

    protected Color _cachedScrimColor = default;
    /// <summary>
    /// Copy of _cachedScrimColor with alpha 0, used as the fade-out target for the scrim.
    /// </summary>
    protected Color _scrimInvisibleColor = default;

    /// <summary>
    /// Mirrors the last value passed to SetInteractable, so it becomes true only after an intro or
    /// enable tween finishes while the screen is still enabled.
    /// </summary>
    protected bool _openAndActive = default;
    public bool openAndActive { get { return _openAndActive; } }

    /// <summary>
    /// Resting window scale, read in EnterScreen before the window is zeroed; DoEnableAnimation
    /// scales back to it.
    /// </summary>
    protected Vector3 _targetScale = default;
    /// <summary>
    /// Set true on enter/enable and false on exit/disable; the intro and enable completion
    /// callbacks read it to decide whether to restore input.
    /// </summary>
    protected bool _enabled = default;

    [Header("Config (UIScalingPopup)")]
    [SerializeField] protected ButtonSound _closeSound                = ButtonSound.Back;
    [SerializeField] protected float       _closeButtonInTime         = 0.333f;
    [SerializeField] protected float       _closeButtonOutTime        = 0.125f;
    [SerializeField] protected Ease        _closeButtonEase           = Ease.InOutExpo;
    [SerializeField] protected float       _scrimInTime               = 0.333f;
    [SerializeField] protected float       _scrimOutTime              = 0.125f;
    [SerializeField] protected float       _popupInTime               = 0.333f;
    [SerializeField] protected Ease        _popupInEase               = Ease.InOutExpo;
    [SerializeField] protected float       _popupOutTime              = 0.125f;
    [SerializeField] protected Ease        _popupOutEase              = Ease.Linear;

    [Header("Config: Disable/Enable (UIScalingPopup)")]
    [SerializeField] protected float _disabledOutFadeTime   =  0.333f;
    [SerializeField] protected Ease  _disabledOutFadeEase   = Ease.InOutExpo;
    [SerializeField] protected float _enabledInFadeTime     =  0.333f;
    [SerializeField] protected Ease  _enabledInFadeEase     = Ease.Linear;

    protected Vector3 _closeButtonCachedVisibleScale = default;

    public override void EnterScreen(ScreenFlowState screenFlowState) {
        _enabled = true;

        // The scrim is added before base.EnterScreen, so the list already holds it when the base
        // call runs.
        _backgroundLayers.Add(_scrim.rectTransform);
        
        base.EnterScreen(screenFlowState);

        _cachedScrimColor    = _scrim.color;
        _scrimInvisibleColor = new Color(_cachedScrimColor.r, _cachedScrimColor.g, _cachedScrimColor.b, 0);
        if (_animateScrimIntro) {
            _scrim.color = _scrimInvisibleColor;
        }

        _targetScale = _popupWindow.localScale;
        _popupWindow.localScale = new Vector3(0, 0, 0);

        SetInteractable(false);

        if (_closeButton != null) {
            _closeButtonCachedVisibleScale = _closeButton.image.rectTransform.localScale;
            _closeButton.transform.localScale = new Vector3(0, 0, 0);
        }

        DoIntroAnimation();
    }

    /// <summary>
    /// Subclasses can clear this before EnterScreen to leave the scrim colour as it is instead of
    /// fading it in from alpha 0.
    /// </summary>
    protected bool _animateScrimIntro = true;

    public override void ExitScreen() {
        _enabled = false;
        base.ExitScreen();
    }

    public override void DisableScreen() {
        _enabled = false;
        base.DisableScreen();
        DoDisableAnimation();
    }

    protected void DoDisableAnimation() {
        SetInteractable(false);
        // Shrinks and fades the window over the same time and ease; _targetScale is left untouched
        // so DoEnableAnimation can restore it.
        _popupWindow.DOScale(0f, _disabledOutFadeTime).SetEase(_disabledOutFadeEase);
        _windowCanvasGroup.DOFade(0f, _disabledOutFadeTime).SetEase(_disabledOutFadeEase);
        AnimateCloseButtonOut();
    }

    public override void EnableScreen() {
        _enabled = true;
        base.EnableScreen();
        DoEnableAnimation();
    }

    protected void DoEnableAnimation() {
        _popupWindow.DOScale(_targetScale, _enabledInFadeTime).SetEase(_enabledInFadeEase);
        _windowCanvasGroup.DOFade(1f, _enabledInFadeTime).SetEase(_enabledInFadeEase).OnComplete(HandleEnabledComplete);
        AnimateCloseButtonIn();
    }

    protected void DoIntroAnimation() {
        AnimateCloseButtonIn();
        if (_animateScrimIntro) {
            _scrim.DOColor(_cachedScrimColor, _scrimInTime);
        }
        _popupWindow.DOScale(_targetScale, _popupInTime).SetEase(_popupInEase).OnComplete(HandleIntroComplete);
    }

    protected void AnimateCloseButtonIn() {
        if (_closeButton != null) {
            _closeButton.transform.DOScale(_closeButtonCachedVisibleScale, _closeButtonInTime).SetEase(_closeButtonEase).SetDelay(_closeButtonInPreDelay);
        }
    }

    protected virtual void HandleIntroComplete() {
        if (_enabled) {
            SetInteractable(true);
        }
    }

    protected virtual void HandleEnabledComplete() {
        if (_enabled) {
            SetInteractable(true);
        }
    }

    protected void DoOutroAnimation() {
        AudioManager.Singleton().nonGameplay.ButtonPress(_closeSound, _displayType);

        SetInteractable(false);

        Tweener closeButtonTweener = AnimateCloseButtonOut();
        // The sequence begins with the popup scale-out and has the scrim fade joined to it, so it
        // lasts as long as the longer of the two. The close-button tween is joined only when a
        // close button exists, and HandleOutroComplete fires once the whole sequence ends.
        Sequence outroSequence = GenerateOutroAnimationSequence();
        if (closeButtonTweener != null) {
            outroSequence.Join(closeButtonTweener);
        }
        outroSequence.OnComplete(HandleOutroComplete);
    }

    protected virtual Sequence GenerateOutroAnimationSequence() {
        Sequence outroSequence = DOTween.Sequence();
        outroSequence.Append(GeneratePopupScaleoutTweener());
        outroSequence.Join(GenerateScrimOutro());
        return outroSequence;
    }

    protected Tweener GenerateScrimOutro() {
        // If the scrim fade would be shorter than either the close-button or the popup out time,
        // its time is raised to the larger of those two. For example, close 0.125 and popup 0.2
        // with scrim 0.125 gives 0.2. The change stays on the field for later outros.
        if (_scrimOutTime < _closeButtonOutTime ||
            _scrimOutTime < _popupOutTime) {
            Debug.LogError("Scrim out time should never be smaller than both _closeButtonOutTime and _popupOutTime. Modifying runtime value.");
            if (_closeButtonOutTime > _popupOutTime) { _scrimOutTime = _closeButtonOutTime; }
            else { _scrimOutTime = _popupOutTime; }
        }
        return _scrim.DOColor(_scrimInvisibleColor, _scrimOutTime);
    }

    protected Tweener GeneratePopupScaleoutTweener() {
        return _popupWindow.DOScale(0f, _popupOutTime).SetEase(_popupOutEase);
    }

    protected Tweener AnimateCloseButtonOut() {
        if (_closeButton != null) {
            return _closeButton.transform.DOScale(0f, _closeButtonOutTime).SetEase(_closeButtonEase);
        }
        return null;
    }

    protected virtual void HandleOutroComplete() {
        OnPopupClosed.Invoke();
    }

    protected override void HandleCloseButtonPressed() {
        DoOutroAnimation();
    }

    /// <summary>
    /// Keeps _openAndActive, the base interactivity and the window CanvasGroup in step; every show
    /// and hide path goes through here.
    /// </summary>
    protected void SetInteractable(bool interactable) {
        _openAndActive = interactable;
        this.SetInteractivity(interactable);
        _windowCanvasGroup.interactable = interactable;
    }
}
