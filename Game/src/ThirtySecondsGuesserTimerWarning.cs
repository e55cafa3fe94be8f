/*
 * Follows the same flow as the sixty-second warning, except that the widget's letters scale in
 * rather than translate in. Completion unsubscribes, then raises fade-in before completion.
 */
using UnityEngine;
using DG.Tweening;

public class ThirtySecondsGuesserTimerWarning : GuesserTimerWarning
{
	[Header("References")]
	[SerializeField] protected LunchBoxOutlineController _thirtySecondsLeftWidget;

	protected bool _listeningToWarning = false;

	public override void Play(bool reconstructing)
	{
		// Subscribes once per run, and the flag is cleared on completion so the next run
		// subscribes again.
		if (!_listeningToWarning)
		{
			_thirtySecondsLeftWidget.OnAnimationComplete += HandleWarningComplete;
			_listeningToWarning = true;
		}

		_thirtySecondsLeftWidget.ScaleLettersIn();
	}

	public override void Pause(FadeParameters fadeParameters)
	{
		_thirtySecondsLeftWidget.Pause(fadeParameters);
	}

	protected void HandleWarningComplete()
	{
		_thirtySecondsLeftWidget.OnAnimationComplete -= HandleWarningComplete;
		_listeningToWarning = false;

		OnTriggerTimerFadeToVisible();
		OnWarningComplete();
	}

	
}
