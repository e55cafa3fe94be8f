using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TypingOutroTimer : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected Image _timerImage;
	
	[Header("Animations")]
	[SerializeField] protected float _fadeInTime;
	
	//Members
	protected float _timerDuration;
	
	//Implementation
	public void FadeIn() {
		// The timer duration is read when the fade starts, not when the round begins.
		_timerImage.DOFade(0.0f, _fadeInTime).From();
		Init();
	}
	
	protected void Init() {
		
		//We couldn't do the timer right when the new round
		//began because of an animation bug with length mismatches in
		//animation curves. This is the workaround.
		//We grab all of the times before the timer starts and add
		//up their value
		GameplayConfig config = GameplayConfig.Singleton();
		// The fill covers all three outro phases, e.g. lengths 2 + 3 + 1 give a six-second bar.
		_timerDuration = config.gameplayOutroTimesUpLength
						+ config.gameplayOutroHighlightScoreLength
							+ config.gameplayOutroNextPlayer;
	}
	
	public void UpdateTimer(float timerValue) {
		// InverseLerp clamps, so the fill stays between 0 and 1 outside that range.
		_timerImage.fillAmount = Mathf.InverseLerp(0, _timerDuration, timerValue);
	}
}
