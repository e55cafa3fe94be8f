/*
 * Shows the previous phrase and its fun fact in a footer that fades in and out through a canvas
 * group. AnimateIn and AnimateOut each return a new DOTween sequence holding one fade, for the
 * caller to play or combine further. The first of those calls records the footer's starting
 * anchored Y in Init. The time, distance and ease settings are readable through properties.
 */
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class PreviousPhraseFooter : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected CanvasGroup _canvasGroup;
    [SerializeField]
    protected TextMeshProUGUI _previousPhrase;
    [SerializeField]
    protected TextMeshProUGUI _previousPhraseFunFact;
    [Header("Animations")]
    [SerializeField]
    protected float _animateTime;
    [SerializeField]
    protected float _animateDistance;
    [SerializeField]
    protected Ease _animateEase;

    protected bool _initialized;
    protected float _originalAnchoredPosY;


    public float animateTime
    {
        get { return _animateTime; }
    }

    public float animateDistance
    {
        get { return _animateDistance; }
    }

    public Ease animateEase
    {
        get { return _animateEase; }
    }

    protected void Init()
    {
        _initialized = true;
        _originalAnchoredPosY = rectTransform.anchoredPosition.y;
    }

    public Sequence AnimateIn()
    {
        if (!_initialized)
        {
            Init();
        }

        Sequence sequence = DOTween.Sequence();

        // Joined into an empty sequence, the fade starts at time zero, so the sequence lasts
        // _animateTime.
        sequence.Join(_canvasGroup.DOFade(1, _animateTime));

        return sequence;
    }

    public Sequence AnimateOut()
    {
        // Lazy Init
        if (!_initialized)
        {
            Init();
        }

        Sequence sequence = DOTween.Sequence();

        sequence.Join(_canvasGroup.DOFade(0, _animateTime));

        return sequence;
    }


    /// <summary>
    /// Sets the text at once with no animation, so it can be called while the footer is faded out.
    /// </summary>
    public void SetPhraseAndFunFact(string phrase, string funFact)
    {
        _previousPhrase.text = phrase;
        _previousPhraseFunFact.text = funFact;
    }
}
