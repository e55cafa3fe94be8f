/*
 * Runs one guesser timer warning at a time and fades the timer display out around it.
 * PlayTimerWarning subscribes to the chosen warning, records it in _currentTimerWarning, plays it
 * and hides the display. The warning's fade-to-visible action brings the display back, and its
 * completion action detaches both handlers and clears the current warning. Pause and resume go
 * only to that current warning, while the ten-second warning's text, emphasis and outro are driven
 * directly through its typed field.
 */
using UnityEngine;

public class GuesserTimerWarningController : MonoBehaviour
{
	[Header("References")]
	[SerializeField] protected GuesserTimerWarning _sixtySecondsTimerWarning;
	[SerializeField] protected GuesserTimerWarning _thirtySecondsTimerWarning;
	[SerializeField] protected TenSecondsGuesserTimerWarning _tenSecondsTimerWarning;
	[SerializeField] protected TimerDisplayGuesser _guesserTimerDisplay;

	[Header("Settings")]
	[SerializeField] protected FadeParameters _fadeParametersWhenPaused;

	/// <summary>
	/// Null when no warning is running, and pause and resume then do nothing.
	/// </summary>
	protected GuesserTimerWarning _currentTimerWarning = null;

	public void ResumeTimerWarningController()
	{
		if (_currentTimerWarning != null)
		{
			// A paused warning resumes by being played again, never as a reconstruction.
			_currentTimerWarning.Play(false);
		}
	}

	public void PauseTimerWarningController()
	{
		if (_currentTimerWarning != null)
		{
			_currentTimerWarning.Pause(_fadeParametersWhenPaused);
		}
	}

	public void ShowSixtySecondsLeft()
	{
		PlayTimerWarning(_sixtySecondsTimerWarning);
	}
	public void ShowThirtySecondsLeft()
	{
		PlayTimerWarning(_thirtySecondsTimerWarning);
	}
	public void ShowTenSecondsLeft(bool reconstructing)
	{
		PlayTimerWarning(_tenSecondsTimerWarning, reconstructing);
	}

	public void OutroTenSecondsWarning()
	{
		_tenSecondsTimerWarning.DoOutro();
	}

	protected void PlayTimerWarning(GuesserTimerWarning warning, bool reconstructing = false)
	{
		// A warning replacing an unfinished one first detaches from the earlier warning, then the
		// new warning is subscribed.
		if (_currentTimerWarning != null)
		{
			_currentTimerWarning.OnTriggerTimerFadeToVisible -= HandleTriggerTimerFadeToVisible;
			_currentTimerWarning.OnWarningComplete -= HandleCurrentTimerWarningComplete;
		}
		warning.OnTriggerTimerFadeToVisible += HandleTriggerTimerFadeToVisible;
		warning.OnWarningComplete += HandleCurrentTimerWarningComplete;

		// Must be set before Play: when reconstructing, the ten-second warning completes inside
		// Play, and the completion handler reads this field to unsubscribe before it clears it.
		_currentTimerWarning = warning;
		warning.Play(reconstructing);

		// Runs after Play, so the display ends faded out even when the warning completed inside
		// Play. In this class only the fade-to-visible trigger, which the sixty- and thirty-second
		// warnings raise, fades it back in.
		_guesserTimerDisplay.FadeToInvisible();
	}

	protected void HandleTriggerTimerFadeToVisible()
	{
		_guesserTimerDisplay.FadeToVisible();
	}

	protected void HandleCurrentTimerWarningComplete()
	{
		// Unsubscribes through the field before clearing it, so the finished warning no longer
		// drives this controller.
		_currentTimerWarning.OnTriggerTimerFadeToVisible -= HandleTriggerTimerFadeToVisible;
		_currentTimerWarning.OnWarningComplete -= HandleCurrentTimerWarningComplete;
		_currentTimerWarning = null;
	}

	public void UpdateFinalTimerWarningText(float timeRemaining)
	{
		_tenSecondsTimerWarning.UpdateTimerValue(timeRemaining);
	}

	public void EmphasizeFinalTimerWarning()
	{
		_tenSecondsTimerWarning.DoEmphasisBounce();
	}
}
