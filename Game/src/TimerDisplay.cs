/*
 * Renders a countdown. UpdateTimer writes the formatted time to the main text and the optional
 * backfill text, sets the fill to current divided by max, and fires at most one queued feedback
 * per call. Awake sorts the feedback list ascending, so the last entry has the highest trigger
 * time and is reached first as time counts down. Setup runs before the sort and is the point where
 * subclasses can add entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class TimerDisplay : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected TextMeshProUGUI _timerText;
    [SerializeField]
    protected UnityEngine.UI.Image _timerFill;
    [Tooltip("This is an optional object reference if you want a text backfill behind the main timer text to update in unison with it.")]
    [SerializeField]
    protected TextMeshProUGUI _timerTextBackfill;

    protected List<TimerFeedback> _timerFeedbackList = new List<TimerFeedback>();

    /// <summary>
    /// Pairs a countdown time with the action to run once the timer drops below it.
    /// </summary>
    public struct TimerFeedback
    {
        public float triggerTime;    
        public Action PerformFeedback;

        public TimerFeedback(float _triggerTime, Action feedback)
        {
            //We add one to account for the instability in update as a prevention of triggering
            //This might cause a slight desync, but it will at least be forgiving for the player
            triggerTime = _triggerTime + 1f;
            PerformFeedback = feedback;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Setup();

        // Entries at or above the game length are dropped; with a 60 s game, a feedback given at
        // 59 s is stored as 60 s and removed.
        _timerFeedbackList = _timerFeedbackList.OrderBy(a => a.triggerTime).ToList();

        for (int i = _timerFeedbackList.Count - 1; i >= 0; --i)
        {
            if (_timerFeedbackList[i].triggerTime >= GameplayConfig.Singleton().GetGameplayTimeLength())
            {
                _timerFeedbackList.RemoveAt(i);
            }
        }
    }

    protected virtual void Setup()
    {
    }

    public virtual void ChangeTimerPauseState(bool paused)
    {
    }

    /// <summary>
    /// Discards entries whose trigger lies above the given time, for example all entries above 30 s
    /// when the timer is set to 30.
    /// </summary>
    public void TrimUsedTimerFeedback(float currentTime)
    {
        //Remove any feedback items above the current timer value
        for (int i = _timerFeedbackList.Count - 1; i >= 0; i--)
        {
            if (_timerFeedbackList[i].triggerTime > currentTime)
            {
                _timerFeedbackList.RemoveAt(i);
            }
        }
    }

    public virtual void UpdateTimer(float currentTime, float maxTime)
    {
        if (_timerTextBackfill != null)
        {
            _timerTextBackfill.text = GenerateTimerTextString(currentTime);
        }

        if (_timerText != null) _timerText.text = GenerateTimerTextString(currentTime);
        if (_timerFill != null) _timerFill.fillAmount = currentTime / maxTime;

        if (_timerFeedbackList.Count > 0)
        {
            // Fires when the time drops below the highest remaining trigger; only one entry goes
            // per call, so two triggers passed at once fire on successive calls.
            if (currentTime < _timerFeedbackList[_timerFeedbackList.Count - 1].triggerTime)
            {
                _timerFeedbackList[_timerFeedbackList.Count - 1].PerformFeedback();
                _timerFeedbackList.RemoveAt(_timerFeedbackList.Count - 1);
            }
        }
    }

    /// <summary>
    /// Above 10 s it shows minutes and seconds, so 75.4 becomes "01:15" and 10.5 becomes "00:10".
    /// From 10 down to just above 0 it shows one decimal, so 7.46 becomes "7.5". Zero or less shows
    /// "0.0".
    /// </summary>
    protected virtual string GenerateTimerTextString(float currentTime)
    {
        if (currentTime > 10)
        {
            float minutes = Mathf.Floor(currentTime / 60); 
            float seconds = Mathf.Floor(currentTime % 60);
            return minutes.ToString("00") + ":" + seconds.ToString("00");
        }
        if (currentTime > 0.0f)
        {
            return currentTime.ToString("0.0");
        }

        return "0.0";
    }
}
