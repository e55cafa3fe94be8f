/*
 * Drives the guesser's intro. BounceIntroTimer pulses one countdown number and plays its voice
 * line, and GameplayCallout scales in the emoji text, holds it, then fades out the text and the
 * scrim. OnAnimateOutComplete fires when the scrim fade ends.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class GuesserIntroTimer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected RectTransform[] _countdownNumbers = new RectTransform[3];
    [SerializeField]
    protected TextMeshProUGUI _emojiText;
    [SerializeField]
    protected Image _scrim;

    [SerializeField]
    protected AnimationCurve _animCurveEmoji;
    [SerializeField]
    protected float _countdownNumberDuration = 1f;
    [SerializeField]
    protected float _emojiTextAnimDuration = 0.5f;
    [SerializeField]
	protected float _emojiTextOnScreenDuration = 0.5f;
	[SerializeField]
    protected float _emojiTextFadeOutDuration = 0.5f;
    [SerializeField]
    protected float _scrimFadeOutDuration = 0.75f;
    [Header("Animations")]
    [SerializeField]
    protected float _introOutTime;
    [SerializeField]
    protected Vector3 _finalScale;
    [SerializeField]
    protected Vector3 _finalEmojiScale;

    /// <summary>
    /// Starts as an empty delegate, so invoking it needs no null check.
    /// </summary>
    public System.Action OnAnimateOutComplete = delegate { };

    public void BounceIntroTimer(int counterIndex)
    {
        // Indices past the array do nothing. Index 0 plays Three, 1 plays Two and 2 plays One, so
        // callers count up while the voice counts down.
        if (counterIndex < _countdownNumbers.Length)
        {
            _countdownNumbers[counterIndex].DOPunchScale(_finalScale, _countdownNumberDuration, 0, 1);

            //Three Two One audio calls
            if (counterIndex == 0)
            {
                AudioManager.Singleton().gameplay.Three();
            }
            else if (counterIndex == 1)
            {
                AudioManager.Singleton().gameplay.Two();
            }
            else if (counterIndex == 2)
            {
                AudioManager.Singleton().gameplay.One();
            }
        }
    }

    public void GameplayCallout()
    {
        _emojiText.gameObject.SetActive(true);

        Sequence seq = DOTween.Sequence();

        seq.Append(_emojiText.rectTransform.DOScale(_finalEmojiScale, _emojiTextAnimDuration).SetEase(_animCurveEmoji));
        seq.AppendInterval(_emojiTextOnScreenDuration);
        seq.AppendCallback(EmojiTextScaleCompleted);
    }

    protected void EmojiTextScaleCompleted()
    {
        // Text and scrim fade at once, and only the scrim's end raises the event. With the default
        // durations it fires 0.75 seconds after this starts, which is 1.75 seconds after
        // GameplayCallout.
        _emojiText.DOFade(0f, _emojiTextFadeOutDuration);
	    _scrim.DOFade(0f, _scrimFadeOutDuration).OnComplete(AnimateOutComplete);
    }

    protected void AnimateOutComplete()
    {
        OnAnimateOutComplete();    
    }
}
