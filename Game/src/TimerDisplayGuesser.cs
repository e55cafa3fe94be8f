/*
 * Adds a CanvasGroup fade to the timer display. _visible makes each fade method do nothing when
 * the display is already in that state. Any running fade is killed before a new one starts, and
 * the new tween is passed to RegisterTween.
 */
using UnityEngine;
using DG.Tweening;

public class TimerDisplayGuesser : TimerDisplay
{
    [Header("Guesser References")]
    [SerializeField]
    protected CanvasGroup _canvasGroup;
    protected Tween _fadeTween;

    [Header("Visibility Fade Animations")]
    [SerializeField]
    protected DOTweenValues _fadeToInvisibleValues = new DOTweenValues(0.4f, Ease.Linear);    
    [SerializeField]
    protected DOTweenValues _fadeToVisibleValues = new DOTweenValues(0.4f, Ease.Linear);

    protected bool _visible = true;

    //Guesser can fade out

    public void FadeToInvisible()
    {
        if (_visible)
        {
            _visible = false;
            KillActiveFadeTween();
            _fadeTween = _canvasGroup.DOFade(0, _fadeToInvisibleValues);
            RegisterTween(_fadeTween);
        }
    }

    public void FadeToVisible()
    {
        if (!_visible)
        {
            _visible = true;
            KillActiveFadeTween();
            _fadeTween = _canvasGroup.DOFade(1, _fadeToVisibleValues);
            RegisterTween(_fadeTween);
        }
    }

    protected void KillActiveFadeTween()
    {
        if (_fadeTween != null)
        {
            _fadeTween.Kill();
        }
    }
}
