/*
 * Animates the times-up graphic. It slams in by fading and scaling from start values back to its
 * set alpha and scale, then slides up to a marker's height. Finally the whole object shifts
 * sideways.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TypingTimesUp : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected Graphic _timesUpGraphic;
	[SerializeField] protected RectTransform _slideUpPos;
	
	[Header("Animations")]
	[SerializeField] protected float _slamInFromScale;
	[SerializeField] protected float _slamInTime;
	[SerializeField] protected float _fadeInTime;
	[SerializeField] protected float _slideUpTime;
	
	//Implementation
	public void SlamIn() {
		_timesUpGraphic.DOFade(0.0f, _fadeInTime).From();
		_timesUpGraphic.transform.DOScale(_slamInFromScale, _slamInTime).From();
	}
	public void SlideUp() {
		_timesUpGraphic.rectTransform.DOAnchorPosY(RectTransformHelper.GetAdjustedAnchoredPosition(_slideUpPos, rectTransform).y, _slideUpTime);
	}
	public void AnimateOut(float _animateOutDistance, float _animateOutTime) {
		// Moves this whole object, carrying the graphic, by a relative x offset.
		rectTransform.DOAnchorPosX(_animateOutDistance, _animateOutTime).SetRelative();
	}
}
