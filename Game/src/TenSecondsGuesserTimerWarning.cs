/*
 * Shows the final ten-second warning. Play scales the widget down from _startScale to full size in
 * a DOTween sequence and raises OnWarningComplete when the sequence ends, or shows the widget at
 * once when reconstructing. Pause stops that sequence and fades the canvas group; a later Play
 * with _paused set resumes the sequence and fades back to full alpha. The controller pushes the
 * remaining time through UpdateTimerValue, punches the text with DoEmphasisBounce, and shrinks and
 * fades the whole warning with DoOutro.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

[ExecuteInEditMode]
public class TenSecondsGuesserTimerWarning : GuesserTimerWarning
{
	[Header("Config")]
	[SerializeField] protected float _startTimeDisplay = 10f;
	[SerializeField] protected string _timeDisplayString = "SECONDS LEFT";

	[Header("Animation Values")]
	[SerializeField] protected float _startScale = 5f;
	[SerializeField] protected DOTweenValues _entranceAnimationValues = new DOTweenValues(0.5f, Ease.Unset);
	[SerializeField] protected float _exitScale = 0.5f;
	[SerializeField] protected DOTweenValues _exitAnimationValues = new DOTweenValues(0.5f, Ease.Unset);
	[SerializeField] protected float _emphasisBounceScale = 1.2f;
	[SerializeField] protected DOTweenValues _emphasisBounceValues = new DOTweenValues(0.5f, Ease.Unset);

	[Header("References")]
	[SerializeField] protected RectTransform _tenSecondsLeftWidget;
	[SerializeField] protected CanvasGroup _canvasGroup;
	[SerializeField] protected TextMeshProUGUI _text;

	protected Tweener _emphasisBounceTweener;
	protected Sequence _mainSequence;

	protected bool _paused = false;
	protected FadeParameters _fadeParameters;
	
	public override void Play(bool reconstructing)
	{
		// No animation if was reconstructing
		if (reconstructing)
		{
			// Reconstructing raises completion synchronously, while Play is still running.
			_tenSecondsLeftWidget.localScale = Vector3.one;
			_tenSecondsLeftWidget.gameObject.SetActive(true);
			OnWarningComplete();
		}
		else
		{
			// Normalizes the suffix, so " seconds left " becomes "SECONDS LEFT".
			_timeDisplayString = _timeDisplayString.ToUpper().Trim();
			UpdateTimerValue(_startTimeDisplay);

			if (!_paused)
			{
				_tenSecondsLeftWidget.localScale = new Vector3(_startScale, _startScale, _startScale);
				_tenSecondsLeftWidget.gameObject.SetActive(true);

				_mainSequence = DOTween.Sequence();

				_mainSequence.Append(_tenSecondsLeftWidget.DOScale(Vector3.one, _entranceAnimationValues));
			
				_mainSequence.OnComplete(WarningComplete);
			}
			else
			{
				if (_mainSequence != null)
				{
					// Uses the time and ease stored by the last Pause to fade back to full alpha.
					_mainSequence.Play();
					if (_fadeParameters != null)
					{
						_canvasGroup.DOFade(1f, _fadeParameters.time).SetEase(_fadeParameters.ease);
					}
					else
					{
						Debug.LogError("Fade parameters are null!");
					}
				}
			}
		}
	}

	protected void WarningComplete()
	{
		OnWarningComplete();
	}

	public override void Pause(FadeParameters fadeParameters)
	{
		_paused = true;
		_mainSequence.Pause();

		// Kept for the resuming Play, which fades back to 1 with the same time and ease.
		_fadeParameters = fadeParameters;
		_canvasGroup.DOFade(_fadeParameters.targetAlpha, _fadeParameters.time).SetEase(_fadeParameters.ease);
	}

	public void DoEmphasisBounce()
	{
		if (_emphasisBounceTweener != null)
		{
			// Killing a running punch leaves the text at a mid-punch scale, so the scale is reset
			// to one before the new punch starts.
			_emphasisBounceTweener.Kill();
		}

		_text.rectTransform.localScale = Vector3.one;
		_emphasisBounceTweener = _text.rectTransform.DOPunchScale(_emphasisBounceScale, _emphasisBounceValues);
	}

	public void UpdateTimerValue(float timeRemaining)
	{
		// For example, 12.4 shows "12", 3.2 is rounded up to "4", 0.74 shows "0.7" with one
		// decimal, and zero or less shows "0".
		if (timeRemaining >= 10.0f)
		{
			_text.text = timeRemaining.ToString("####") + " " + _timeDisplayString;
		}
		else if (timeRemaining >= 1.0f)
		{
			timeRemaining = Mathf.Ceil(timeRemaining);
			_text.text = timeRemaining.ToString("###0") + " " + _timeDisplayString;
		}
		else if (timeRemaining > 0)
		{
			_text.text = timeRemaining.ToString("###0.0") + " " + _timeDisplayString;
		}
		else
		{
			_text.text = "0 " + _timeDisplayString;
		}
	}

	public void DoOutro()
	{
		Sequence sequence = DOTween.Sequence();

		sequence.Append(this.rectTransform.DOScale(_exitScale, _exitAnimationValues));
		// Join runs the fade alongside the scale, and both use the exit timing.
		sequence.Join(_canvasGroup.DOFade(0f, _exitAnimationValues));
	}
}
