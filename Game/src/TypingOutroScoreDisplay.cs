/*
 * Shows the round score during the outro. AnimateIn writes the score, widens the text box for two
 * digits, and tweens this panel vertically to the target's height. AnimateOut shifts the panel
 * sideways by a relative distance.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TypingOutroScoreDisplay : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected RectTransform _scoreTextParent;
	[SerializeField] protected TextMeshProUGUI _scoreText;
	
	[Header("Animations")]
	[SerializeField] protected float _animateInTime;
	
	[Header("Config")]
	//Width value for the _scoreTextParent when the score is 2 digits
	[SerializeField] protected float _twoDigitScoreWidth = 167.0f;
	
	//Implementation
	public void AnimateIn(RectTransform target) {
		_scoreText.text = UITyperGameplayScreen.Doubleton(_displayType).GetRoundScore().ToString();
		
		//Set the text width to accommodate the 2 digits
		if (UITyperGameplayScreen.Doubleton(_displayType).GetRoundScore() >= 10) {
			_scoreTextParent.sizeDelta = new Vector2(_twoDigitScoreWidth, _scoreTextParent.sizeDelta.y);
		}
		
		//Enable
		gameObject.SetActive(true);
		
		//Animate
		rectTransform.DOAnchorPosY(RectTransformHelper.GetAdjustedAnchoredPosition(target, rectTransform).y, _animateInTime);
	}
	public void AnimateOut(float _animateOutDistance, float _animateOutTime) {
		// SetRelative adds the distance to the current x instead of moving to it.
		rectTransform.DOAnchorPosX(_animateOutDistance, _animateOutTime).SetRelative();
	}
}
