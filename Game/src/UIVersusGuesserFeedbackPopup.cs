/*
 * Base for versus-guesser feedback popups. Init resets the backgrounds and card to invisible.
 * Entering the screen plays an intro that fades the backgrounds in and scales the card up.
 * DoOutroAnimation reverses this once, then removes the popup's state from the screen flow machine
 * when it completes. Subclasses extend the intro and outro by calling the base method first, which
 * creates _introSequence or _outroSequence, and then inserting their own tweens into it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIVersusGuesserFeedbackPopup : UIPopup
{
    [Header("Base References")]
    [SerializeField] protected Image _background;
    [SerializeField] protected Image _backgroundGradient;
    [SerializeField] protected Image _backgroundEffect;
    [SerializeField] protected VersusGuesserFeedbackChallengeCard _challengeCard;

    [Header("Base Animation Settings")]
    [SerializeField] protected DOTweenValues _backgroundFadeInValues = new DOTweenValues(0.5f, Ease.Linear);
    [SerializeField] protected DOTweenValues _cardScaleInValues = new DOTweenValues(0.5f, Ease.InOutExpo);
    [SerializeField] protected DOTweenValues _backgroundFadeOutValues = new DOTweenValues(0.2f, Ease.Linear);
    [SerializeField] protected DOTweenValues _cardScaleOutValues = new DOTweenValues(0.3f, Ease.InOutExpo);

    protected VsGuesserPopupData _popupData;
    protected bool _isDoingOutro;
    /// <summary>
    /// This is the effect image's colour, read in Init before its alpha is zeroed. The intro tweens
    /// back to it, restoring the authored alpha as well as the hue.
    /// </summary>
    protected Color _backgroundEffectCachedFinalColor;
    protected Sequence _introSequence;
    protected Sequence _outroSequence;

    public bool isDoingOutro { get { return _isDoingOutro; } }

    /// <summary>
    /// Wipes a fresh slate for whenever the popup might need to animate again.
    /// </summary>
    public virtual void Init(VsGuesserPopupData popupData)
    {
        _isDoingOutro = false;
        _popupData = popupData;

        _challengeCard.Init(_popupData);

        // The background is forced to white at zero alpha. The gradient and effect keep their RGB
        // values and only lose alpha.
        _background.color = new Color(1, 1, 1, 0);
        _backgroundGradient.color = new Color(_backgroundGradient.color.r, _backgroundGradient.color.g, _backgroundGradient.color.b, 0);
        _backgroundEffectCachedFinalColor = _backgroundEffect.color;
        _backgroundEffect.color = new Color(_backgroundEffect.color.r, _backgroundEffect.color.g, _backgroundEffect.color.b, 0);

        _challengeCard.rectTransform.localScale = new Vector3(0, 0, 0);
    }

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        DoIntroAnimation();
    }

    protected virtual void DoIntroAnimation()
    {
        _introSequence = DOTween.Sequence();
        _introSequence.Append(_background.DOFade(1, _backgroundFadeInValues));
        _introSequence.Join(_backgroundGradient.DOFade(1, _backgroundFadeInValues));
        _introSequence.Join(_backgroundEffect.DOColor(_backgroundEffectCachedFinalColor, _backgroundFadeInValues));
        _introSequence.Join(_challengeCard.rectTransform.DOScale(1, _cardScaleInValues));
    }

    /// <summary>
    /// Starts the outro animation. Priority is to make this so if you click it five times you don't kill the popup five times.
    /// </summary>
    public virtual void DoOutroAnimation()
    {
        // Repeated calls do nothing until the next Init clears the flag. Killing the intro stops
        // it from fighting the outro over the same colours and scales.
        if (_isDoingOutro == false)
        {
            _isDoingOutro = true;

            if (_introSequence != null)
            {
                _introSequence.Kill();
            }

            _outroSequence = DOTween.Sequence();
            _outroSequence.Append(_background.DOFade(0, _backgroundFadeOutValues));
            _outroSequence.Join(_backgroundGradient.DOFade(0, _backgroundFadeOutValues));
            _outroSequence.Join(_backgroundEffect.DOFade(0, _backgroundFadeOutValues));
            _outroSequence.Join(_challengeCard.rectTransform.DOScale(0, _cardScaleOutValues));
            // Completion removes this popup's flow state. The popup therefore closes only after
            // the outro has finished playing.
            _outroSequence.onComplete += HandleOutroComplete;
        }
    }

    protected virtual void HandleOutroComplete()
    {
        _outroSequence.onComplete -= HandleOutroComplete;
        ScreenFlowStateMachine.Doubleton(_displayType).RemoveState(_screenFlowState);
    }
}
