/*
 * Shows a warning banner that slides in from an offscreen point. The banner stays for
 * _calloutDuration seconds, counted through UpdateCallout, then slides back out and deactivates.
 * Show also gives the top bar's masked pause button this object's mask. The class has no Update of
 * its own, so the caller must pass each frame's delta time to UpdateCallout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TyperGameplayCalloutText : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected Mask _pauseButtonMask;
	
	[Header("Animations")]
	[SerializeField] protected float _calloutDuration;
	
	[Header("DOTween Animations")]
	[SerializeField] protected RectTransform _warningParent;
	[SerializeField] protected RectTransform _warningOffscreenPoint;
	[SerializeField] protected DOTweenValues _animateInValues;
	[SerializeField] protected DOTweenValues _animateOutValues;
	
	//Members
	protected float _counter;
	protected bool _counting;
	
	protected Vector2 _onscreenAnchoredPos;
	
	//Implementation
	public void Show() {
		_warningParent.gameObject.SetActive(true);
		
		UITyperGameplayScreen.Doubleton(_displayType).topBar.maskedPauseButton.SetMask(_pauseButtonMask);
		
		// The banner's placed position is saved as the onscreen target before the banner jumps
		// offscreen.
		_onscreenAnchoredPos = _warningParent.anchoredPosition;
		_warningParent.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition(_warningOffscreenPoint, _warningParent);
		_warningParent.DOAnchorPos(_onscreenAnchoredPos, _animateInValues);
		
		_counting = true;
	}
	public void UpdateCallout(float deltaTime) {
		if (_counting) {
			_counter += deltaTime;
			// Hide runs once, when the summed time reaches the duration; for example 2 s at 0.5 s
			// per call hides on the fourth call.
			if (_counter >= _calloutDuration) {
				_counting = false;
				Hide();
			}
		}
	}
	public void Hide() {
		// The offscreen target is recomputed at hide time rather than reused from Show.
		_warningParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_warningOffscreenPoint, _warningParent), _animateOutValues)
			.OnComplete(HandleWarningAnimateOutComplete);
	}
	
	//Private Implementation
	protected void HandleWarningAnimateOutComplete() {
		_warningParent.gameObject.SetActive(false);
	}
}
