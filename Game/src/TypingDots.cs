/*
 * Animates a typing indicator by stepping an image's fill through 0, 0.33, 0.66 and 1, holding
 * each step for _intervalBetweenDots and looping forever. Play builds the sequence on its first
 * call and restarts it on later calls. Stop pauses the sequence and empties the fill.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TypingDots : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _typingDotsImage;
    [Header("Config")]
    [SerializeField]
    protected float _intervalBetweenDots = 0.75f;

    protected Sequence _typingDotsSequence;
    protected bool _typingDotsAnimating;

    public bool typingDotsAnimating
    {
        get
        {
            return _typingDotsAnimating;
        }
    }

    protected void SetupAnimationSequence()
    {
        _typingDotsSequence = DOTween.Sequence();

        // Zero-duration tweens make each step a jump; with 0.75 s intervals, one loop lasts 3 s.
        _typingDotsSequence.Append(_typingDotsImage.DOFillAmount(0.0f, 0));
        _typingDotsSequence.AppendInterval(_intervalBetweenDots);
        _typingDotsSequence.Append(_typingDotsImage.DOFillAmount(0.33f, 0));
        _typingDotsSequence.AppendInterval(_intervalBetweenDots);
        _typingDotsSequence.Append(_typingDotsImage.DOFillAmount(0.66f, 0));
        _typingDotsSequence.AppendInterval(_intervalBetweenDots);
        _typingDotsSequence.Append(_typingDotsImage.DOFillAmount(1, 0));
        _typingDotsSequence.AppendInterval(_intervalBetweenDots);
        // A loop count of -1 repeats the sequence without end until it is paused.
        _typingDotsSequence.SetLoops(-1);

        _typingDotsAnimating = true;
    }

    public void Play()
    {
        if (_typingDotsSequence != null)
        {
            _typingDotsAnimating = true;
            // The fill is reset before restarting so the indicator visibly begins empty.
            _typingDotsImage.fillAmount = 0f;
            _typingDotsSequence.Restart();
        }
        else
        {
            SetupAnimationSequence();
        }
    }

    public void Stop()
    {
        _typingDotsAnimating = false;
        _typingDotsImage.fillAmount = 0f;
        _typingDotsSequence.Pause();
    }
}
