/*
 * Shows a start-typing prompt. The prompt slides left and deactivates when the first emoji is
 * typed, or hides at once when that state is snapped to.
 */
using DG.Tweening;
using UnityEngine;

public class StartTypingText : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected TMPro.TextMeshProUGUI _text;

	[Header("Animations")]
	[SerializeField] protected float _animateOutTime;
	
	//Implementation
	public void Init() {
		gameObject.SetActive(true);
	}
	public void FirstEmojiTyped(float animateOutXDistance) {
		// SetRelative makes the move an offset from the current x, so the text shifts left by the
		// given distance before deactivating.
		rectTransform.DOAnchorPosX(-animateOutXDistance, _animateOutTime).SetRelative()
			.OnComplete(AnimateOutComplete);
	}
	public void SnapToEmojiTypedState() {
		gameObject.SetActive(false);
	}
	
	//Implementation: DOTween Callbacks
	private void AnimateOutComplete() {
		gameObject.SetActive(false);
	}
}
