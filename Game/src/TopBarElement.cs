/*
 * Moves a top-bar element between a visible and a hidden anchored position. The visible position
 * is captured from wherever the element sits the first time it is needed. AnimateIn tweens back to
 * the visible position, while AnimateOut tweens to the hidden one, then deactivates and raises
 * OnAnimateOutComplete. The hidden position is assigned only by Hide, so AnimateOut relies on an
 * earlier Hide call.
 */
using DG.Tweening;
using UnityEngine;

public class TopBarElement : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected RectTransform _offscreenPos;
	
	[Header("Animations")]
	[SerializeField] protected float _animateTime;
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check.
	/// </summary>
	public System.Action OnAnimateOutComplete = ()=>{};
	
	//Members
	protected Vector2 _visibleAnchoredPos;
	protected Vector2 _hiddenAnchoredPos;
	
	protected bool _visibleAnchoredPosSet;
	
	//Implementation
	public void Hide(float yDistanceToHide) {
		// Captures the visible position before moving away; later calls skip this so a hidden
		// position never overwrites it.
		if (!_visibleAnchoredPosSet) {
			SetVisibleAnchoredPos();
		}
		// A positive distance moves the element up, for example visible y -40 with 100 gives
		// hidden y 60.
		rectTransform.anchoredPosition = new Vector2(_visibleAnchoredPos.x, _visibleAnchoredPos.y + yDistanceToHide);
		_hiddenAnchoredPos = rectTransform.anchoredPosition;
	}
	public void Hide() {
		if (_offscreenPos != null) {
			if (!_visibleAnchoredPosSet) {
				SetVisibleAnchoredPos();
			}
			_hiddenAnchoredPos = RectTransformHelper.GetAdjustedAnchoredPosition(_offscreenPos, rectTransform);
			rectTransform.anchoredPosition = _hiddenAnchoredPos;
		}
		else {
			Debug.LogError("Make sure to assign offscreen pos!");
		}
	}
	protected void SetVisibleAnchoredPos() {
		_visibleAnchoredPosSet = true;
		_visibleAnchoredPos = rectTransform.anchoredPosition;
	}
	public void AnimateIn() {
		gameObject.SetActive(true);
		
		// The first call only records the current position as visible and does not tween; later
		// calls animate back to it.
		if (!_visibleAnchoredPosSet) {
			SetVisibleAnchoredPos();
		}
		else {
			rectTransform.DOAnchorPos(_visibleAnchoredPos, _animateTime);
		}
	}
	public void AnimateOut(float delay = 0.0f) {
		rectTransform.DOAnchorPos(_hiddenAnchoredPos, _animateTime)
			.OnComplete(AnimateOutComplete)
				.SetDelay(delay);
	}
	private void AnimateOutComplete() {
		gameObject.SetActive(false);
		OnAnimateOutComplete();
	}
}
