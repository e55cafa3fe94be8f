/*
 * Plays a looping demo in which a list of emoji images pop in one after another, hold, then shrink
 * away together, with an optional pair of speech bubbles that slide in and fade out alongside.
 * Start hides every emoji and resets the bubbles, then can call BeginAnimation after
 * _autoPlayDelay. BeginAnimation builds one DOTween sequence per pass and ends it with a callback
 * to itself, so each loop rebuilds the sequence and, when bubbles are on, schedules a fresh
 * AnimateSpeechBubbles run. The newest sequences are kept in fields so OnDestroy can kill them.
 */
#region Namespaces
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
#endregion

/// <summary>
/// Class that animates the basic walkthrough
/// </summary>
public class EmojiDemonstrationAnimator : RectTransformBehaviour
{
    #region Structs
    #endregion

    #region Constants
    #endregion


    #region Public Properties
    #endregion

    #region Protected Properties
    [Header("Settings")]

    [SerializeField]
    protected bool _autoPlay;

    [Header("Emoji Animation")]

    [SerializeField]
    protected List<Image> _emojis;

    [SerializeField]
    protected float _autoPlayDelay;

    [SerializeField]
    protected float _delayBeforeFirstEmoji;

    [SerializeField]
    protected float _intervalBetweenEmojis;

    [SerializeField]
    protected float _delayBeforeScalingOut;

    [SerializeField]
    protected float _delayBeforeLooping;

    [SerializeField]
    protected DOTweenValues _emojiScaleInValues;

    [SerializeField]
    protected DOTweenValues _emojiScaleOutValues;

    [Header("Speech Bubble Animation")]

    [SerializeField]
    protected bool _doBubbleAnimation;

    [SerializeField]
    protected Image _bubble1;

    [SerializeField]
    protected Image _bubble2;

    [SerializeField]
    protected RectTransform _bubble1StartPoint;

    [SerializeField]
    protected RectTransform _bubble1EndPoint;

    [SerializeField]
    protected RectTransform _bubble2StartPoint;

    [SerializeField]
    protected RectTransform _bubble2EndPoint;

    [SerializeField]
    protected float _delayBeforeBubbleAnimation;

    [SerializeField]
    protected float _delayBeforeBubble2;

    [SerializeField]
    protected DOTweenValues _bubbleScaleInValues;

    [SerializeField]
    protected DOTweenValues _bubbleMoveInValues;

    [SerializeField]
    protected float _delayBeforeFadeOutBubbles;

    [SerializeField]
    protected DOTweenValues _bubbleFadeOutValues;

    /// <summary>
    /// These fields hold the sequences of the current pass and are overwritten each time
    /// BeginAnimation or AnimateSpeechBubbles runs.
    /// </summary>
    protected Sequence _bubblePreDelaySequence;
    protected Sequence _loopingSequence;
    protected Sequence _bubblesSequence;
    #endregion 

    #region Private Properties
    #endregion



    #region Unity Lifecycle
    void Start()
    {
        foreach(Image emojiImage in _emojis)
        {
            // Emojis start at zero scale so the first scale-in tween grows them from nothing.
            emojiImage.transform.localScale = Vector3.zero;
        }

        if (_doBubbleAnimation)
        {
            // Bubbles start at their start points with zero scale, so they are hidden until their
            // first run.
            ResetBubbles();
        }

        if (_autoPlay)
        {
            // BeginAnimation runs once after _autoPlayDelay; without _autoPlay nothing in this
            // class starts it.
            DOTweenInvoke(() => BeginAnimation(), _autoPlayDelay);
        }
    }

    /// <summary>
    /// Kills the stored sequences so their pending callbacks, including the self-restarting
    /// BeginAnimation call, stop once this object is gone.
    /// </summary>
    private void OnDestroy()
    {
        if (_bubblePreDelaySequence != null)
        {
            _bubblePreDelaySequence.Kill();
        }

        if (_loopingSequence != null)
        {
            _loopingSequence.Kill();
        }

        if (_bubblesSequence != null)
        {
            _bubblesSequence.Kill();
        }
    }
    #endregion

    #region Public Methods

    public void BeginAnimation()
    {
        if (_doBubbleAnimation)
        {
            // The bubble run is timed apart from the emoji sequence and starts
            // _delayBeforeBubbleAnimation seconds after this pass begins.
            _bubblePreDelaySequence = DOTween.Sequence().AppendInterval(_delayBeforeBubbleAnimation).AppendCallback(() => AnimateSpeechBubbles());
        }

        Sequence sequence = DOTween.Sequence();

        sequence.AppendInterval(_delayBeforeFirstEmoji);

        // With three emojis the timeline is _delayBeforeFirstEmoji, emoji 0 in, interval, emoji 1
        // in, interval, emoji 2 in; no interval follows the last one.
        for (int i = 0; i < _emojis.Count; ++i)
        {
            sequence.Append(_emojis[i].transform.DOScale(1, _emojiScaleInValues));

            if (i < _emojis.Count - 1)
            {
                sequence.AppendInterval(_intervalBetweenEmojis);
            }
        }

        sequence.AppendInterval(_delayBeforeScalingOut);

        // The first scale-out is appended after _delayBeforeScalingOut and the rest are joined to
        // it, so all emojis shrink at the same moment.
        for (int i = 0; i < _emojis.Count; ++i)
        {
            if (i == 0)
            {
                sequence.Append(_emojis[i].transform.DOScale(0, _emojiScaleOutValues));
            }
            else
            {
                sequence.Join(_emojis[i].transform.DOScale(0, _emojiScaleOutValues));
            }
        }

        sequence.AppendInterval(_delayBeforeLooping);
        // Restarting from the callback builds a new sequence each pass instead of looping this
        // one, which also recreates the bubble delay sequence. With an empty list a pass is only
        // the delays before the next callback.
        sequence.AppendCallback(() => BeginAnimation());

        _loopingSequence = sequence;
    }

    protected void ResetBubbles()
    {
        // Puts both bubbles back at their start points with zero scale and full white colour,
        // undoing the fade-out of the previous run.
        _bubble1.rectTransform.anchoredPosition = _bubble1StartPoint.anchoredPosition;
        _bubble2.rectTransform.anchoredPosition = _bubble2StartPoint.anchoredPosition;
        _bubble1.transform.localScale = _bubble2.transform.localScale = Vector3.zero;
        _bubble1.color = _bubble2.color = Color.white;
    }

    public void AnimateSpeechBubbles()
    {
        ResetBubbles();

        _bubblesSequence = DOTween.Sequence();

        // Each bubble grows and slides to its end point at the same time.
        Sequence seq = DOTween.Sequence().Append(_bubble1.transform.DOScale(1, _bubbleScaleInValues))
          .Join(_bubble1.rectTransform.DOAnchorPos(_bubble1EndPoint.anchoredPosition, _bubbleMoveInValues));

        Sequence seq2 = DOTween.Sequence().Append(_bubble2.transform.DOScale(1, _bubbleScaleInValues))
          .Join(_bubble2.rectTransform.DOAnchorPos(_bubble2EndPoint.anchoredPosition, _bubbleMoveInValues));

        _bubblesSequence.Append(seq);
        // Insert places bubble 2 at the absolute time _delayBeforeBubble2 from the start,
        // overlapping bubble 1; the interval below is appended after whichever of the two finishes
        // last.
        _bubblesSequence.Insert(_delayBeforeBubble2, seq2);

        _bubblesSequence.AppendInterval(_delayBeforeFadeOutBubbles);
        // Both bubbles fade together once the hold interval ends.
        _bubblesSequence.Append(_bubble1.DOFade(0, _bubbleFadeOutValues));
        _bubblesSequence.Join(_bubble2.DOFade(0, _bubbleFadeOutValues));
    }

    #endregion

    #region Protected Methods
    #endregion
}
