/*
 * Plays the in-round sound cues: category callout, countdown, emoji typing and backspace,
 * skin-tone popup, timer warnings, time's up and phrase results. Most cues go to the guesser side
 * only. The skin-tone sounds go to the typer side, and the category callout goes to both through
 * PlayBothSound with the caller's display type. Typing, backspace and skin-tone highlight sounds
 * are re-pitched on their AudioSource just before playing, and that pitch stays on the source
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplayAudioPlayer : AudioPlayer
{
    #region serialized

    [Header("References")]
    [SerializeField] protected List<AudioSource> _categoryCallout;
    [SerializeField] protected AudioSource _three;
    [SerializeField] protected AudioSource _two;
    [SerializeField] protected AudioSource _one;
    [SerializeField] protected List<AudioSource> _emoji;
    [SerializeField] protected AudioSource _typeEmoji;
    /// <summary>
    /// Pitch distribution for _typeEmoji; ProbabilityHelper draws a fresh value from it each time
    /// the typing sound plays.
    /// </summary>
    [SerializeField] protected SteppedRandomFloat _typeEmojiSteppedValues = new SteppedRandomFloat(1f, 0.0833333f, 3, 3);
    [SerializeField] protected AudioSource _backspaceEmoji;
    [SerializeField] protected SteppedRandomFloat _backspaceEmojiSteppedValues = new SteppedRandomFloat(0.75f, 0.0833333f, 0, 0);
    [SerializeField] protected AudioSource _openSkinTonePopup;
    [SerializeField] protected AudioSource _highlightSkinToneButton;
    /// <summary>
    /// Pitch endpoints for the skin-tone highlight: the first button sounds at the minimum and the
    /// last at the maximum.
    /// </summary>
    [SerializeField][Range(0f, 1f)] private float _highlightSkinToneButtonPitchRangeMin = 0.75f;
    [SerializeField][Range(1f, 2f)] private float _highlightSkinToneButtonPitchRangeMax = 1f;
    [SerializeField] protected AudioSource _timerWarning60;
    [SerializeField] protected AudioSource _timerWarning30;
    [SerializeField] protected AudioSource _timerWarning10;
    [SerializeField] protected AudioSource _finalSecondsWarningPip;
    [SerializeField] protected List<AudioSource> _timesUp;
    [SerializeField] protected AudioSource _timesUpScoreReveal;
    [SerializeField] protected List<AudioSource> _phraseScored;
    [SerializeField] protected AudioSource _scoreBounce;
    [SerializeField] protected List<AudioSource> _phraseSkipped;

    #endregion serialized

    #region public methods

    public void CategoryCallout(SOLBEZODisplayType displayType)
    {
        PlayBothSound(_categoryCallout, displayType);
    }

    public void Three() //Title Counting Down Guesser
    {
        PlayGuesserSound(_three, true);
    }

    public void Two() //Title Counting Down Guesser
    {
        PlayGuesserSound(_two, true);
    }

    public void One() //Title Counting Down Guesser
    {
        PlayGuesserSound(_one, true);
    }

    public void Emoji()
    {
        PlayGuesserSound(_emoji);
    }

    public void TypeEmoji_GuesserOnly(SOLBEZODisplayType displayType)
    {
        // The pitch is drawn before playing, so successive keystrokes may sound at different
        // pitches.
        _typeEmoji.pitch = ProbabilityHelper.GetRandomSteppedValue(_typeEmojiSteppedValues);
        PlayGuesserSound(_typeEmoji);
    }

    public void BackspaceEmoji_GuesserOnly(SOLBEZODisplayType displayType)
    {
        _backspaceEmoji.pitch = ProbabilityHelper.GetRandomSteppedValue(_backspaceEmojiSteppedValues);
        PlayGuesserSound(_backspaceEmoji);
    }

    public void OpenSkinTonePopout_TyperOnly()
    {
        PlayTyperSound(_openSkinTonePopup);
    }

    public void HighlightSkinToneButton_TyperOnly(int buttonIndex, int buttonListLength)
    {
        if(buttonListLength > 1)
        {
            // Spreads pitch evenly across the buttons. With min 0.75, max 1 and three buttons,
            // indices 0, 1 and 2 give 0.75, 0.875 and 1.0. Mathf.Lerp clamps t, so an index past
            // the end still gives the maximum.
            float pitch = Mathf.Lerp(_highlightSkinToneButtonPitchRangeMin, _highlightSkinToneButtonPitchRangeMax, (float)buttonIndex / (float)(buttonListLength - 1));
            _highlightSkinToneButton.pitch = pitch;
        }
        else
        {
            // A single button would make the divisor above zero, so it gets a neutral pitch of 1
            // instead.
            _highlightSkinToneButton.pitch = 1.0f;
        }
        PlayTyperSound(_highlightSkinToneButton);
    }

    public void TimerWarning60()
    {
        PlayGuesserSound(_timerWarning60);
    }

    public void TimerWarning30()
    {
        PlayGuesserSound(_timerWarning30);
    }

    public void TimerWarning10()
    {
        PlayGuesserSound(_timerWarning10);
    }
    
    public void FinalSecondsWarningPip()
    {
        PlayGuesserSound(_finalSecondsWarningPip, false);
    }

    public void TimesUp()
    {
        PlayGuesserSound(_timesUp);
    }

    public void TimesUpScoreReveal()
    {
        PlayGuesserSound(_timesUpScoreReveal);
    }

    /// <summary>
    /// Chooses between the scored and skipped variant lists; both go through the list overload of
    /// PlayGuesserSound.
    /// </summary>
    public void PhraseResolved(bool scored)
    {
        if(scored)
        {
            PlayGuesserSound(_phraseScored);
        }
        else
        {
            PlayGuesserSound(_phraseSkipped);
        }
    }

    public void ScoreBounce()
    {
        PlayGuesserSound(_scoreBounce);
    }

    #endregion public methods
}
