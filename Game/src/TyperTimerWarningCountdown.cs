/*
 * Ten-second variant of the typer warning that also writes a countdown label and pulses it each
 * time a whole second is crossed.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TyperTimerWarningCountdown : TyperTimerWarning
{
	[Header("Countdown References")]
	[SerializeField] protected TextMeshProUGUI _countdownText;

	[Header("Animations")]
	[SerializeField] protected float _scaleTo;
	[SerializeField] protected float _pulseTime;

	protected int counter;

	public void Init()
	{
		counter = GameplayConfig.Singleton().gameplayTimerBeginCountdownTime;
	}

	public override void UpdateFill(float timerValue)
	{
		base.UpdateFill(timerValue);

		if (timerValue < 0)
		{
			timerValue = 0;
		}

		// With counter at 10, a value of 9.98 lowers it to 9 and pulses. A frame that skips
		// several seconds lowers it by only one per call.
		if (timerValue < counter)
		{
			counter--;
			AnimatePulse();
		}

		if (timerValue >= 10)
		{
			_countdownText.text = string.Format("{0} SECONDS LEFT", Mathf.Floor(timerValue).ToString());
		}
		else
		{
			// Below ten the label shows one decimal with a quoted literal, so 7.3 becomes "7.3
			// SECONDS LEFT".
			_countdownText.text = timerValue.ToString("0.0 \'SECONDS LEFT\'");
		}

	}

	protected void AnimatePulse()
	{
		_countdownText.rectTransform.DOScale(_scaleTo, _pulseTime).SetLoops(2, LoopType.Yoyo);
	}

	/// <summary>
	/// The body is empty, so this warning runs no top-bar exit and relays no OnAnimateOutComplete
	/// from here.
	/// </summary>
	public override void AnimateOut()
	{
	}
}
