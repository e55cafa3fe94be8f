/*
 * Fades both backgrounds in together: From() starts each at zero alpha and tweens it back to its
 * current alpha over _fadeInTime.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TypingOutroBackground : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected Image _gradientBackground;
	[SerializeField] protected Image _emojiBackground;
	
	[Header("Animations")]
	[SerializeField] protected float _fadeInTime;
	
	public void FadeIn() {
		_gradientBackground.DOFade(0.0f, _fadeInTime).From();
		_emojiBackground.DOFade(0.0f, _fadeInTime).From();
	}
}
