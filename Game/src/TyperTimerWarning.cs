/*
 * Top-bar warning panel that forwards show and hide calls to its TopBarElement, lends its mask to
 * the pause button, and shows the remaining time as a gradient fill.
 */
using UnityEngine;
using UnityEngine.UI;


public class TyperTimerWarning : RectTransformBehaviour
{
	[Header("References")]
	[SerializeField] protected TopBarElement _topBarElement;
	[SerializeField] protected Image _gradientFill;
	[SerializeField] protected Mask _pauseButtonMask;

	[Header("Animations")]
	[SerializeField] protected float _warningDuration;

	public System.Action OnAnimateOutComplete = delegate () { };

	public void Hide(float yDistanceToHide)
	{
		_topBarElement.Hide();
	}

	public void SetPauseButtonMask()
	{
		UITyperGameplayScreen.Doubleton(_displayType).topBar.maskedPauseButton.SetMask(_pauseButtonMask);
	}

	public void AnimateIn()
	{
		_topBarElement.AnimateIn();
	}

	public virtual void AnimateOut()
	{
		_topBarElement.AnimateOut(_warningDuration);
		// Subscribes on each AnimateOut, and the handler removes itself before relaying, so
		// completion is relayed once per run.
		_topBarElement.OnAnimateOutComplete += HandleAnimateOutComplete;
	}

	public virtual void UpdateFill(float timerValue)
	{
		// Gives the fraction of total gameplay time left, so 45 of 90 seconds gives 0.5; Image
		// clamps the value to the range 0 to 1.
		_gradientFill.fillAmount = timerValue / GameplayConfig.Singleton().GetGameplayTimeLength();
	}

	protected void HandleAnimateOutComplete()
	{
		_topBarElement.OnAnimateOutComplete -= HandleAnimateOutComplete;
		OnAnimateOutComplete();
	}
}
