/*
 * Plays the sixty-second warning by translating letters into a LunchBoxOutlineController. When the
 * widget reports its animation complete, it raises the timer fade-in action and then the
 * completion action for the controller.
 */
using UnityEngine;
using DG.Tweening;

public class SixtySecondsGuesserTimerWarning : GuesserTimerWarning
{
	[Header("References")]
	[SerializeField] protected LunchBoxOutlineController _sixtySecondsLeftWidget;

	protected bool _listeningToWarning = false;

	public override void Play(bool reconstructing)
	{
		// The guard stops a second Play before completion, such as a resume, from adding the
		// handler twice.
		if (!_listeningToWarning)
		{
			_sixtySecondsLeftWidget.OnAnimationComplete += HandleWarningComplete;
			_listeningToWarning = true;
		}

		_sixtySecondsLeftWidget.TranslateLettersIn();
	}

	public override void Pause(FadeParameters fadeParameters)
	{
		_sixtySecondsLeftWidget.Pause(fadeParameters);
	}

	protected void HandleWarningComplete()
	{
		// Unsubscribes and resets the flag, so a later play of this instance adds the
		// handler again.
		_sixtySecondsLeftWidget.OnAnimationComplete -= HandleWarningComplete;
		_listeningToWarning = false;

		// Fade-in is raised before completion because the controller's completion handler detaches
		// both of its handlers.
		OnTriggerTimerFadeToVisible();
		OnWarningComplete();
	}

	
}
