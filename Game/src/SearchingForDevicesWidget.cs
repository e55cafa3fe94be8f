/*
 * Shows a searching indicator while at least one network that a supported connection type relies
 * on is available, and collapses it otherwise. Awake collects those networks without duplicates
 * and snaps to the current state. After that, it animates the layout height on each availability
 * change and deactivates the object once it has collapsed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;
public class SearchingForDevicesWidget : RectTransformBehaviour {
	[Header("References")]
	[SerializeField] protected LayoutElement _layoutElement;

	protected float _cachedMinHeight;
	protected bool _shouldBeVisible;
	protected Tweener _activeTweener;
	protected List<NetworkingType> _reliantNetworkingTypes = new List<NetworkingType>();

	protected override void Awake() {
		base.Awake();
		_cachedMinHeight = _layoutElement.minHeight;
		List<SOLBEZOConnectionType> supportedConnectionTypes = SOLBEZO.GetSupportedConnectionTypes();
		for(int i = 0; i < supportedConnectionTypes.Count; i++) {
			NetworkingType reliantNetworkingType = SOLBEZO.GetReliantNetworkingType(supportedConnectionTypes[i]);
			if(!_reliantNetworkingTypes.Contains(reliantNetworkingType)) {
				_reliantNetworkingTypes.Add(reliantNetworkingType);
			}
		}
		SnapToState(DetermineCurrentState());
		SOLBEZO.OnNetworkingAvailabilityChanged += HandleNetworkAvailabilityChanged;
	}

	protected void OnDestroy() {
		SOLBEZO.OnNetworkingAvailabilityChanged -= HandleNetworkAvailabilityChanged;
	}

	protected bool DetermineCurrentState() {
		bool valid = false;
		// Any one available network is enough; with no reliant types the widget stays hidden.
		for(int i = 0; i < _reliantNetworkingTypes.Count; i++) {
			if(SOLBEZO.IsNetworkAvailable(_reliantNetworkingTypes[i])) {
				valid = true;
				break;
			}
		}
		return valid;
	}

	protected void HandleNetworkAvailabilityChanged() {
		AnimateToState(DetermineCurrentState());
	}

	protected void AnimateToState(bool shouldBeVisible) {
		// Repeated notifications with the same result do nothing and leave any running tween
		// alone.
		if(_shouldBeVisible != shouldBeVisible) {
			_shouldBeVisible = shouldBeVisible;

			float loadedPercentage = 0.0f;
			if(_activeTweener != null) {
				// A reversal mid-tween starts the new tween from the complementary point: an intro
				// 40% elapsed gives 0.6, so the outro jumps to 60% of its time. With no tween
				// running this stays 0, and the new tween starts from the beginning.
				loadedPercentage = 1.0f - _activeTweener.ElapsedPercentage();
				_activeTweener.Kill();
				_activeTweener = null;
			}

			if(shouldBeVisible) {
				// Activated before growing; deactivation waits for HandleTweenComplete after
				// collapsing.
				gameObject.SetActive(true);
				_activeTweener = _layoutElement.DOMinSize(new Vector2(_layoutElement.minWidth, _cachedMinHeight), ConnectionScreenConfig.Singleton().searchingForDevicesIntroTime).SetEase(ConnectionScreenConfig.Singleton().searchingForDevicesIntroEase).OnComplete(HandleTweenComplete);
				_activeTweener.Goto(ConnectionScreenConfig.Singleton().searchingForDevicesIntroTime * loadedPercentage, true);
			} else {
				_activeTweener = _layoutElement.DOMinSize(new Vector2(_layoutElement.minWidth, 0.0f), ConnectionScreenConfig.Singleton().searchingForDevicesOutroTime).SetEase(ConnectionScreenConfig.Singleton().searchingForDevicesOutroEase).OnComplete(HandleTweenComplete);
				_activeTweener.Goto(ConnectionScreenConfig.Singleton().searchingForDevicesOutroTime * loadedPercentage, true);
			}
		}
	}

	protected void SnapToState(bool shouldBeVisible) {
		_shouldBeVisible = shouldBeVisible;
		if(shouldBeVisible) {
			_layoutElement.minHeight = _cachedMinHeight;
		} else {
			_layoutElement.minHeight = 0.0f;
		}
		gameObject.SetActive(_shouldBeVisible);
	}

	protected void HandleTweenComplete() {
		_activeTweener = null;
		// Applies the final visibility, turning the object off only when it ended hidden.
		gameObject.SetActive(_shouldBeVisible);
	}
}
