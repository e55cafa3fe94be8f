/*
 * Runs the typer's outro. TimesUp shows the container, fades in the background and timer, and
 * slams in the times-up graphic. HighlightScore moves the score panel to the graphic's height and
 * slides the graphic up. NextPlayer pushes both right by the container's width while the
 * next-player cue slides in. UpdateOutro passes the remaining time to the timer fill.
 */
using DG.Tweening;
using UnityEngine;

public class TypingOutroContainer : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected TypingOutroBackground _typingOutroBackground;
	
	[SerializeField] protected TypingTimesUp _typingTimesUp;
	[SerializeField] protected TypingOutroScoreDisplay _typingOutroScoreDisplay;
	[SerializeField] protected RectTransform _nextPlayerCue;

	[SerializeField] protected TypingOutroTimer _typingOutroTimer;
	
	[Header("Animations")]
	[SerializeField] protected float _nextPlayerSlideInTime;
	
	//Implementation
	public void TimesUp() {
		gameObject.SetActive(true);
		
		_typingOutroBackground.FadeIn();
		_typingOutroTimer.FadeIn();
		_typingTimesUp.SlamIn();
	}
	public void HighlightScore() {
		_typingOutroScoreDisplay.AnimateIn(_typingTimesUp.rectTransform);
		_typingTimesUp.SlideUp();
	}
	public void NextPlayer() {
		_typingTimesUp.AnimateOut(rectTransform.rect.width, _nextPlayerSlideInTime);
		_typingOutroScoreDisplay.AnimateOut(rectTransform.rect.width, _nextPlayerSlideInTime);
		
		// Only x is tweened, to the container's position converted for the cue, so the cue lines
		// up horizontally with the container.
		_nextPlayerCue.DOAnchorPosX(RectTransformHelper.GetAdjustedAnchoredPosition(rectTransform, _nextPlayerCue).x, _nextPlayerSlideInTime);
	}
	public void UpdateOutro(float timerValue) {
		_typingOutroTimer.UpdateTimer(timerValue);
	}
}
