/*
 * Animates a question mark. AnimateIn shows it and scales it up from zero. When that tween
 * completes, the surrounding lines appear and blink on an endless loop, and OnAnimateInComplete is
 * raised. AnimateOut kills that loop, hides the lines, bursts and fades the pop lines while
 * shrinking the mark, then waits a static pause before hiding the pop lines and raising
 * OnAnimateOutComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestionMarkContainer : RectTransformBehaviour
{
	[Header("References")]
	[SerializeField] protected RectTransform _questionMark;
	[SerializeField] protected RectTransform _questionMarkLines;
	[SerializeField] protected Image _popLines;

	[Header("Animations")]
	[SerializeField] protected float _animateInTime;
	[SerializeField] protected float _animateOutTime;
	[SerializeField] protected float _linesPulseInterval;
	[SerializeField] protected float _linesPulseScale;
	[SerializeField] protected float _popLinesScaleFrom;
	[SerializeField] protected Ease _popLinesScaleEaseType;
	[SerializeField] protected float _popLinesStaticTime; //time that the starburst pops stay on screen

	protected Sequence _pulseSequence;

	public UnityEvent OnAnimateInComplete;
	public UnityEvent OnAnimateOutComplete;

	public void AnimateIn()
	{
		gameObject.SetActive(true);

		_questionMark.gameObject.SetActive(true);
		_questionMark.localScale = Vector3.zero;
		// The lines appear only after this tween completes, in HandleScaleInComplete.
		_questionMark.DOScale(1, _animateInTime).OnComplete(HandleScaleInComplete);

		_questionMarkLines.gameObject.SetActive(false);
	}

	protected void HandleScaleInComplete()
	{
		_questionMarkLines.gameObject.SetActive(true);
		_questionMarkLines.localScale = Vector3.one;

		PulseLines();

		OnAnimateInComplete.Invoke();
	}

	protected void PulseLines()
	{
		_pulseSequence = DOTween.Sequence();
		// Zero-duration scale tweens jump at once, so the lines blink between _linesPulseScale and
		// 1 rather than easing. With an interval of 0.25 s, one cycle lasts 0.5 s.
		_pulseSequence.Append(_questionMarkLines.DOScale(_linesPulseScale, 0));
		_pulseSequence.AppendInterval(_linesPulseInterval);
		_pulseSequence.Append(_questionMarkLines.DOScale(1, 0));
		_pulseSequence.AppendInterval(_linesPulseInterval);

		// A loop count of -1 repeats until AnimateOut kills the sequence.
		_pulseSequence.SetLoops(-1);
	}

	public void AnimateOut()
	{
		_pulseSequence.Kill();
		_questionMarkLines.gameObject.SetActive(false);

		_popLines.gameObject.SetActive(true);
		_popLines.color = Color.white;

		Sequence burstSequence = DOTween.Sequence();
		// From() makes the pop lines scale from _popLinesScaleFrom back to their current scale.
		burstSequence.Join(_popLines.rectTransform.DOScale(_popLinesScaleFrom, _animateOutTime).From());
		burstSequence.Join(_popLines.DOFade(0, _animateOutTime));
		burstSequence.Join(_questionMark.DOScale(0, _animateOutTime));
		// The interval is appended after the joined tweens, so OnComplete fires after
		// _animateOutTime plus _popLinesStaticTime.
		burstSequence.AppendInterval(_popLinesStaticTime);
		burstSequence.OnComplete(HandleAnimateOutComplete);
	}

	protected void HandleAnimateOutComplete()
	{
		_popLines.gameObject.SetActive(false);
		OnAnimateOutComplete.Invoke();
	}
}
