/*
 * Spells out a string as one spawned letter object per character and plays a staggered animation
 * over them, either sliding or scaling them in and back out. When the animation finishes, the
 * object hides itself and raises OnAnimationComplete. Start builds the letters and deactivates the
 * object. Each Translate or Scale call builds a fresh sequence unless the object is paused, in
 * which case it resumes the held sequence. Pause stops the sequence, fades the letters to a given
 * alpha and stores the fade settings that Resume uses to fade them back to full alpha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LunchBoxOutlineController : MonoBehaviour
{
    
    /// <summary>
    /// Target anchored position for sliding in; sliding out returns the letters to (0,0).
    /// </summary>
    [SerializeField]
    protected Vector2 _translateEndPosition = new Vector2(0, -250);
    [SerializeField]
    protected float _translateDuration = 0.15f;
    [SerializeField]
    protected float _delayBeforeMovingNextElement = 0.05f;
    [SerializeField]
    protected float _idleTimeOnScreen = 0.5f;
    /// <summary>
    /// _startScale is applied when a letter is spawned and is the target for scaling out; _endScale
    /// is the target for scaling in.
    /// </summary>
    [SerializeField]
    protected float _startScale = 1.0f;
    [SerializeField]
    protected float _endScale = 1.0f;

    public LunchboxOutlineText letterTemplate;
    public string stringToDisplay;
    protected List<LunchboxOutlineText> letters = new List<LunchboxOutlineText>();
    public GridLayoutGroup grid;

    public Action OnAnimationComplete = () => { };

    // Animation State
    protected Sequence _mainSequence;
    protected bool _paused;
    protected FadeParameters _fadeParameters;

    // Use this for initialization
    private void Start()
    {
        for (int iii = 0; iii < stringToDisplay.Length; iii++)
        {
            LunchboxOutlineText newLetter = Instantiate(letterTemplate, transform, false);
            newLetter.SetTextValue(stringToDisplay[iii].ToString());
            newLetter.SetScale(_startScale);
            newLetter.transform.localScale = Vector3.one;
            letters.Add(newLetter);
        }

        // The object stays hidden until an animation call activates it.
        gameObject.SetActive(false);
    }

    public void TranslateLettersIn()
    {
        // While paused, a new call resumes the existing sequence instead of building a new one.
        if (!_paused)
        {
            gameObject.SetActive(true);

            // We are starting a new animation
            _mainSequence = DOTween.Sequence();

            //Translate Letters In
            for (int iii = 0; iii < letters.Count; iii++)
            {
                Tween translationTween = letters[iii].StartTranslation(_translateEndPosition, _translateDuration);
                // Letter i starts at i × delay. Example: 5 letters, a 0.05 s delay and a 0.15 s
                // duration put the last letter's slide-in at 0.20–0.35 s.
                _mainSequence.Insert(iii * _delayBeforeMovingNextElement, translationTween);
            }

            //Add Interval
            _mainSequence.AppendInterval(_idleTimeOnScreen);

            //Translate Letters Out
            for (int iii = 0; iii < letters.Count; iii++)
            {
                Tween translationTween = letters[iii].StartTranslation(Vector3.zero, _translateDuration);
                // The exit offset is based on letters.Count × duration rather than on when the
                // entry phase ends. Example: 5 letters, 0.15 s duration and 0.5 s idle time give
                // 0.75 + 0.5 = 1.25 s for the first letter and 1.45 s for the last, so the
                // sequence ends at 1.6 s.
                _mainSequence.Insert((letters.Count * _translateDuration) + _idleTimeOnScreen + (iii * _delayBeforeMovingNextElement), translationTween);
            }

            // On completion the object hides itself and the public callback runs.
            _mainSequence.OnComplete(AnimationComplete);
        }
        else if (_mainSequence != null)
        {
            Resume();
        }
    }

    public void ScaleLettersIn()
    {
        if (!_paused)
        {
            gameObject.SetActive(true);

            // We are starting a new animation
            _mainSequence = DOTween.Sequence();

            //Scale Letters In
            for (int iii = 0; iii < letters.Count; iii++)
            {
                Tween translationTween = letters[iii].StartScale(_endScale, _translateDuration);
                _mainSequence.Insert(iii * _delayBeforeMovingNextElement, translationTween);
            }

            //Add Interval
            _mainSequence.AppendInterval(_idleTimeOnScreen);

            //Scale Letters Out
            for (int iii = 0; iii < letters.Count; iii++)
            {
                Tween translationTween = letters[iii].StartScale(_startScale, _translateDuration);
                _mainSequence.Insert((letters.Count * _translateDuration) + _idleTimeOnScreen + (iii * _delayBeforeMovingNextElement), translationTween);
            }

            _mainSequence.OnComplete(AnimationComplete);
        }
        else if (_mainSequence != null)
        {
            Resume();
        }
    }

    protected void AnimationComplete()
    {
        gameObject.SetActive(false);
        OnAnimationComplete();
    }

    public void Pause(FadeParameters fadeParameters)
    {
        _paused = true;
        // Pausing assumes an animation call has already created _mainSequence.
        _mainSequence.Pause();

        _fadeParameters = fadeParameters;
        for (int iii = 0; iii < letters.Count; iii++)
        {
            letters[iii].Fade(_fadeParameters.targetAlpha, _fadeParameters.time, _fadeParameters.ease);
        }
    }

    public void Resume()
    {
        _paused = false;
        _mainSequence.Play();
        if (_fadeParameters != null)
        {
            for (int iii = 0; iii < letters.Count; iii++)
            {
                letters[iii].Fade(1.0f, _fadeParameters.time, _fadeParameters.ease);
            }
        }
        else
        {
            Debug.LogError("Fade parameters are null!");
        }
    }
}
