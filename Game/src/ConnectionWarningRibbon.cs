/*
 * Shows or hides a warning banner when the Bluetooth or Wi-Fi networks that the supported
 * connection types rely on become unavailable, picking a title and subtitle from the config's
 * preset states. Awake works out which networks matter, snaps straight to the current state, then
 * listens for availability changes, and each change becomes an animated transition. Two pairs of
 * text labels take turns: the incoming pair slides in from the right while the outgoing pair
 * slides off to the left. The ribbon height grows or collapses only when visibility flips. A
 * change that arrives mid-animation is held as the next state and applied when the running
 * sequence finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;

public class ConnectionWarningRibbon : RectTransformBehaviour {
	/// <summary>
	/// Serialized preset of banner texts and visibility. AnimateToState compares states by
	/// reference, so each distinct preset must be its own instance.
	/// </summary>
	[System.Serializable]
	public class ConnectingWarningRibbonState {
		[SerializeField] protected string _titleText;
		[SerializeField] protected string _subtitleText;
		[SerializeField] protected bool _warningVisible = true;

		public string titleText { get { return _titleText; } }
		public string subtitleText { get { return _subtitleText; } }
		public bool warningVisible { get { return _warningVisible; } }
	}

	/// <summary>
	/// When set, height is driven through this element's minHeight instead of the RectTransform's
	/// sizeDelta height.
	/// </summary>
	[Header("Optional")]
	[SerializeField] protected LayoutElement _layoutElement;

	/// <summary>
	/// Each title plus call-to-action forms one slot; the lists below rotate the two slots so index
	/// 0 is always the pair currently showing or sliding in.
	/// </summary>
	[Header("References")]
	[SerializeField] protected TextMeshProUGUI _warningText00;
	[SerializeField] protected TextMeshProUGUI _warningCallToAction00;
	[SerializeField] protected TextMeshProUGUI _warningText01;
	[SerializeField] protected TextMeshProUGUI _warningCallToAction01;

	/// <summary>
	/// Set true only when some supported connection type relies on that network; a network that is
	/// not warned for is treated as available.
	/// </summary>
	protected bool _warnForBluetooth;
	protected bool _warnForWifi;
	/// <summary>
	/// Full visible height, captured once in Awake and used as the target whenever the ribbon grows
	/// back.
	/// </summary>
	protected float _cachedMinHeight;
	/// <summary>
	/// Target visibility, which can differ from whether the object is active: during the outro the
	/// object stays active until the sequence completes.
	/// </summary>
	protected bool _warningShouldBeVisible;

	/// <summary>
	/// Only the most recent state requested during an animation is kept; earlier pending requests
	/// are overwritten.
	/// </summary>
	protected ConnectingWarningRibbonState _nextWarningState;
	/// <summary>
	/// While this is non-null, AnimateToState only queues requests; HandleAnimationComplete and
	/// SnapToState reset it.
	/// </summary>
	protected Sequence _activeAnimationSequence;
	protected ConnectingWarningRibbonState _currentWarningState;

	protected List<TextMeshProUGUI> _warningTexts = new List<TextMeshProUGUI>();
	protected List<TextMeshProUGUI> _warningCallToActions = new List<TextMeshProUGUI>();

	protected override void Awake() {
		base.Awake();
		// Without a layout element, the rect height seen at Awake becomes the full height.
		if(_layoutElement == null) {
			_cachedMinHeight = rectTransform.rect.height;
		} else {
			_cachedMinHeight = _layoutElement.minHeight;
		}
		// Must run before the state is determined, because DetermineCurrentWarningState reads the
		// warn flags; the lists must also be filled before SnapToState indexes them.
		InitNeededWarningBools();
		_warningTexts.Add(_warningText00);
		_warningTexts.Add(_warningText01);
		_warningCallToActions.Add(_warningCallToAction00);
		_warningCallToActions.Add(_warningCallToAction01);
		SnapToState(DetermineCurrentWarningState());
		// Subscribed after the initial snap, so the first change animates from the snapped state;
		// OnDestroy removes the handler.
		SOLBEZO.OnNetworkingAvailabilityChanged += HandleNetworkAvailabilityChanged;
	}

	protected void OnDestroy() {
		SOLBEZO.OnNetworkingAvailabilityChanged -= HandleNetworkAvailabilityChanged;
	}

	protected ConnectingWarningRibbonState DetermineCurrentWarningState() {
		// A network counts as valid if it is not needed or is available. For example, when only
		// Wi-Fi types are supported, Bluetooth always counts as valid.
		bool bluetoothValid = !_warnForBluetooth || SOLBEZO.IsNetworkAvailable(NetworkingType.Bluetooth);
		bool wifiValid = !_warnForWifi || SOLBEZO.IsNetworkAvailable(NetworkingType.WifiConnection);

		if(bluetoothValid && wifiValid) {
			return ConnectionScreenConfig.Singleton().noWarningState;
		} else if(!wifiValid && bluetoothValid) {
			if(_warnForBluetooth) {
				return ConnectionScreenConfig.Singleton().wifiDisconnectedWarningState;
			}
			return ConnectionScreenConfig.Singleton().onlyWifiDisconnectedWarningState;
		} else if(!bluetoothValid && wifiValid) {
			if(_warnForWifi) {
				return ConnectionScreenConfig.Singleton().bluetoothOffWarningState;
			}
			return ConnectionScreenConfig.Singleton().onlyBluetoothOffWarningState;
		} else {
			return ConnectionScreenConfig.Singleton().wifiAndBluetoothWarningState;
		}
	}

	protected void HandleNetworkAvailabilityChanged() {
		AnimateToState(DetermineCurrentWarningState());
	}

	protected void AnimateToState(ConnectingWarningRibbonState warningState) {
		// Requests made during a running transition are deferred rather than interrupting it;
		// HandleAnimationComplete replays the last one.
		if(_activeAnimationSequence != null) {
			_nextWarningState = warningState;
			return;
		}

		// Reference comparison against the config's presets, so repeated notifications with no
		// real change start no animation.
		if(_currentWarningState == warningState) {
			return;
		}
		_currentWarningState = warningState;

		// After the swap, index 0 is the previously hidden pair that will slide in, and index 1 is
		// the pair now on screen that will slide out.
		SwapActiveWarningTextAssets();

		_activeAnimationSequence = DOTween.Sequence();
		// Height animates only on a visibility flip; a text change between two visible states just
		// slides the labels. The object is activated before growing and deactivated only later, in
		// HandleAnimationComplete.
		if(_warningShouldBeVisible != warningState.warningVisible) {
			_warningShouldBeVisible = warningState.warningVisible;
			if(warningState.warningVisible) {
				gameObject.SetActive(true);
				_activeAnimationSequence.Append(AnimateRibbonHeight(_cachedMinHeight, ConnectionScreenConfig.Singleton().warningBannerIntroTime, ConnectionScreenConfig.Singleton().warningBannerIntroEase));
			} else {
				_activeAnimationSequence.Append(AnimateRibbonHeight(0.0f, ConnectionScreenConfig.Singleton().warningBannerOutroTime, ConnectionScreenConfig.Singleton().warningBannerOutroEase));
			}
		}

		_warningTexts[0].text = warningState.titleText;
		_warningCallToActions[0].text = warningState.subtitleText;

		//text00
		_activeAnimationSequence.Join(_warningTexts[1].rectTransform.DOAnchorPosX(-1.0f * CalculateOffcreenOffset(_warningTexts[1].rectTransform), ConnectionScreenConfig.Singleton().warningBannerTitleTransitionInTime).SetEase(ConnectionScreenConfig.Singleton().warningBannerTitleTransitionInEase));
		// Join runs these slides in parallel with the height tween appended above; the outgoing
		// pair moves to the negative offset, off the left side.
		_activeAnimationSequence.Join(_warningCallToActions[1].rectTransform.DOAnchorPosX(-1.0f * CalculateOffcreenOffset(_warningCallToActions[1].rectTransform), ConnectionScreenConfig.Singleton().warningBannerSubtitleTransitionInTime).SetEase(ConnectionScreenConfig.Singleton().warningBannerSubtitleTransitionInEase));

		//text01
		_warningTexts[0].rectTransform.anchoredPosition = new Vector2(CalculateOffcreenOffset(_warningTexts[0].rectTransform), _warningTexts[0].rectTransform.anchoredPosition.y);
		// The incoming title was just placed at the positive offset, off the right side, and now
		// slides to 0; the subtitle below does the same.
		_activeAnimationSequence.Join(_warningTexts[0].rectTransform.DOAnchorPosX(0.0f, ConnectionScreenConfig.Singleton().warningBannerTitleTransitionOutTime).SetEase(ConnectionScreenConfig.Singleton().warningBannerTitleTransitionOutEase));
		_warningCallToActions[0].rectTransform.anchoredPosition = new Vector2(CalculateOffcreenOffset(_warningCallToActions[0].rectTransform), _warningCallToActions[0].rectTransform.anchoredPosition.y);
		_activeAnimationSequence.Join(_warningCallToActions[0].rectTransform.DOAnchorPosX(0.0f, ConnectionScreenConfig.Singleton().warningBannerSubtitleTransitionOutTime).SetEase(ConnectionScreenConfig.Singleton().warningBannerSubtitleTransitionOutEase));

		// Runs after every appended and joined tween finishes, clearing the sequence and
		// processing any queued state.
		_activeAnimationSequence.AppendCallback(HandleAnimationComplete);
	}

	protected void SnapToState(ConnectingWarningRibbonState warningState) {
		// Kills any running transition and drops the queued state, so the ribbon lands directly on
		// the given state with no tween.
		_activeAnimationSequence.Kill();
		_activeAnimationSequence = null;

		_currentWarningState = warningState;
		_nextWarningState = null;
		_warningShouldBeVisible = warningState.warningVisible;

		_warningTexts[0].text = warningState.titleText;
		_warningCallToActions[0].text = warningState.subtitleText;

		//text00
		_warningTexts[0].rectTransform.anchoredPosition = new Vector2(0.0f, _warningTexts[0].rectTransform.anchoredPosition.y);
		_warningCallToActions[0].rectTransform.anchoredPosition = new Vector2(0.0f, _warningCallToActions[0].rectTransform.anchoredPosition.y);

		//text01
		_warningTexts[1].rectTransform.anchoredPosition = new Vector2(-1.0f * CalculateOffcreenOffset(_warningTexts[1].rectTransform), _warningTexts[1].rectTransform.anchoredPosition.y);
		_warningCallToActions[1].rectTransform.anchoredPosition = new Vector2(-1.0f * CalculateOffcreenOffset(_warningCallToActions[1].rectTransform), _warningCallToActions[1].rectTransform.anchoredPosition.y);

		if(warningState.warningVisible) {
			SetRibbonHeight(_cachedMinHeight);
		} else {
			SetRibbonHeight(0.0f);
		}

		// A hidden state deactivates the object immediately, unlike AnimateToState, which waits
		// for the outro.
		gameObject.SetActive(warningState.warningVisible);
	}

	/// <summary>
	/// Uses the same channel as AnimateRibbonHeight: minHeight when a layout element is set,
	/// otherwise sizeDelta.y.
	/// </summary>
	protected void SetRibbonHeight(float height) {
		if(_layoutElement == null) {
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
		} else {
			_layoutElement.minHeight = height;
		}
	}

	/// <summary>
	/// Returns the tweener so AnimateToState can append it to its sequence; width is kept at its
	/// current value.
	/// </summary>
	protected Tweener AnimateRibbonHeight(float goalHeight, float time, Ease ease) {
		if(_layoutElement == null) {
			return rectTransform.DOSizeDelta(new Vector2(rectTransform.sizeDelta.x, goalHeight), time).SetEase(ease);
		} else {
			return _layoutElement.DOMinSize(new Vector2(_layoutElement.minWidth, goalHeight), time).SetEase(ease);
		}
	}

	protected void HandleAnimationComplete() {
		_activeAnimationSequence = null;
		// Deactivates only when the ribbon ended hidden and no state is pending, since a queued
		// state may show it again right away.
		if(!_warningShouldBeVisible && _nextWarningState == null) {
			gameObject.SetActive(false);
		}
		if(_nextWarningState != null) {
			// Cleared before replaying, so this state is not replayed again at the next
			// completion.
			ConnectingWarningRibbonState nextState = _nextWarningState;
			_nextWarningState = null;
			AnimateToState(nextState);
		}
	}

	protected void SwapActiveWarningTextAssets() {
		// Rotates each two-item list by one: [A, B] becomes [B, A], so the two pairs alternate
		// between showing and waiting offscreen.
		_warningTexts.Add(_warningTexts[0]);
		_warningTexts.RemoveAt(0);
		_warningCallToActions.Add(_warningCallToActions[0]);
		_warningCallToActions.RemoveAt(0);
	}

	protected float CalculateOffcreenOffset(RectTransform rectToMove) {
		// Offscreen distance is half the rect width plus half the canvas width; for example, a
		// rect 400 wide on a 1080 canvas gives 200 + 540 = 740.
		float rectWidth = rectToMove.sizeDelta.x;
		float canvasWidth = UIManager.Doubleton(_displayType).canvasRectTransform.sizeDelta.x;
		return (rectWidth / 2.0f) + (canvasWidth / 2.0f);
	}

	protected void InitNeededWarningBools() {
		// Sets a flag for each network type that some supported connection relies on. Types other
		// than Wi-Fi and Bluetooth are ignored, and flags are never cleared.
		List<SOLBEZOConnectionType> supportedConnectionTypes = SOLBEZO.GetSupportedConnectionTypes();
		for(int i = 0; i < supportedConnectionTypes.Count; i++) {
			NetworkingType reliantNetworkingType = SOLBEZO.GetReliantNetworkingType(supportedConnectionTypes[i]);
			if(reliantNetworkingType == NetworkingType.WifiConnection) {
				_warnForWifi = true;
			} else if(reliantNetworkingType == NetworkingType.Bluetooth) {
				_warnForBluetooth = true;
			}
		}
	}
}
