/*
 * Represents one discovered device as a list button that grows open when added, collapses and
 * destroys itself when removed, and forwards presses to OnButtonPressed. Init binds the button to
 * a device and subscribes to the device's wavering, name and matchmaking-timeout events plus the
 * button's click and pointer events; UnsubscribeAllListeners undoes all of these once. While the
 * device is wavering, the button is non-interactive, ignores presses and pulses its alpha in a
 * loop.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
public class DiscoveredDeviceButton : RectTransformBehaviour {
	[Header("References")]
	[SerializeField] protected Image _deviceTypeImage;
	[SerializeField] protected TextMeshProUGUI _deviceNameInfo;
	[SerializeField] protected CallbackButton _button;
	[SerializeField] protected CanvasGroup _buttonCanvasGroup;
	[SerializeField] protected LayoutElement _layoutElement;

	[Header("Animation Settings")]
	[SerializeField] protected float _waveringAlphaHigh = 0.7f;
	[SerializeField] protected float _waveringAlphaLow = 0.2f;
	[SerializeField] protected float _waveringLoopLength = 1.0f;

	/// <summary>
	/// Default empty delegates let these be invoked with no subscribers.
	/// </summary>
	public System.Action<DiscoveredDeviceButton> OnReadyForDestruction = delegate(DiscoveredDeviceButton arg0) {};
	public System.Action<SOLBEZODiscoveredDevice> OnButtonPressed = delegate(SOLBEZODiscoveredDevice arg0) {};

	protected SOLBEZODiscoveredDevice _device;
	protected float _fullElementHeight;
	/// <summary>
	/// Guards UnsubscribeAllListeners so it runs once, and not at all if Init was never called,
	/// when _device would be null.
	/// </summary>
	protected bool _subscribedToEvents;
	/// <summary>
	/// True only while the press-scale tween from MouseDown is in effect, so MouseUp restores the
	/// scale only after a real press.
	/// </summary>
	protected bool _pointerDown;

    /// Wavering Tween
    protected Sequence waveringLoop;

    public virtual void Init(SOLBEZODiscoveredDevice device) {
		_device = device;
		// Applies the wavering look immediately when the device is already wavering; otherwise the
		// default interactive state stands.
		if(_device.wavering) {
			HandleDeviceWaveringStateChanged(_device.wavering);
		}
		_deviceNameInfo.text = _device.GetDeviceDisplayName();
		_deviceTypeImage.sprite = SOLBEZOConfig.Singleton().GetProductTypeInfo(_device.productType).deviceIcon;

		_device.OnWaveringStateChanged += HandleDeviceWaveringStateChanged;
		_device.OnNameChanged += HandleDeviceNameChanged;
		_device.OnMatchmakingTimeout += HandleDeviceMatchmakingTimeout;
		_button.onClick.AddListener(HandleDeviceButtonPressed);
		_button.onPointerDown.AddListener(HandleDeviceButtonMouseDown);
		_button.onPointerUp.AddListener(HandleDeviceButtonMouseUp);
		_subscribedToEvents = true;

		// The designed height is stored first, then the element collapses to zero so the intro can
		// grow it back.
		_fullElementHeight = _layoutElement.minHeight;
		_layoutElement.minHeight = 0.0f;

		PlayIntroAnimation();
	}

	protected void PlayIntroAnimation() {
		_layoutElement.DOMinSize(new Vector2(_layoutElement.minWidth, _fullElementHeight), ConnectionScreenConfig.Singleton().deviceButtonInTime).SetEase(ConnectionScreenConfig.Singleton().deviceButtonInEase);
	}

	public void OutroButton() {
		// Listeners are removed first so the button cannot be pressed or react to device events
		// while it collapses; the object is destroyed when the outro completes.
		UnsubscribeAllListeners();
		PlayOutroAnimation();
	}

	protected void PlayOutroAnimation() {
		_layoutElement.DOMinSize(new Vector2(_layoutElement.minWidth, 0.0f), ConnectionScreenConfig.Singleton().deviceButtonOutTime).SetEase(ConnectionScreenConfig.Singleton().deviceButtonOutEase).OnComplete(HandleOutroComplete);
	}

	protected void HandleOutroComplete() {
		Destroy(gameObject);
	}

	protected void HandleDeviceButtonPressed() {
		if(!_device.wavering) {
			OnButtonPressed(_device);
		}
	}

	protected void HandleDeviceButtonMouseDown() {
		if(!_device.wavering) {
			_pointerDown = true;
			transform.DOScale(ConnectionScreenConfig.Singleton().deviceButtonPressScale, ConnectionScreenConfig.Singleton().deviceButtonPressInTime).SetEase(ConnectionScreenConfig.Singleton().deviceButtonPressInEase);
		}
	}

	protected void HandleDeviceButtonMouseUp() {
		if(_pointerDown) {
			_pointerDown = false;
			transform.DOScale(Vector3.one, ConnectionScreenConfig.Singleton().deviceButtonPressOutTime).SetEase(ConnectionScreenConfig.Singleton().deviceButtonPressOutEase);
		}
	}

	protected void HandleDeviceWaveringStateChanged(bool wavering) {
		if(wavering) {
			_button.interactable = false;
			PlayWaveringAnimation();
			// Releases any held press so the button does not stay scaled down while disabled.
			HandleDeviceButtonMouseUp();
		} else {
			_button.interactable = true;
			StopWaveringAnimation();
		}
	}

    /// Starts the looping tween based on settings related to wavering buttons.
    protected void PlayWaveringAnimation() {
        // This guard keeps repeated wavering notifications from stacking loops.
        if(waveringLoop == null) {
            waveringLoop = DOTween.Sequence();

            // Always start on the waver high settings if the sequence hasn't been player before, for style
            _buttonCanvasGroup.alpha = _waveringAlphaHigh;

			// Each fade takes half the loop length; for example, a length of 1.0 fades to low over
			// 0.5 s and back to high over 0.5 s, restarting forever.
			waveringLoop.Append(_buttonCanvasGroup.DOFade(_waveringAlphaLow, _waveringLoopLength / 2));
			waveringLoop.Append(_buttonCanvasGroup.DOFade(_waveringAlphaHigh, _waveringLoopLength / 2));
            waveringLoop.SetLoops(-1, LoopType.Restart);
        }
    }

    protected void StopWaveringAnimation() {
        if(waveringLoop != null) {
            waveringLoop.Kill();
            waveringLoop = null;
            // Full opacity is restored because the killed loop can stop at any alpha.
            _buttonCanvasGroup.alpha = 1.0f;
        }
    }

	protected void HandleDeviceNameChanged(string newName) {
		_deviceNameInfo.text = newName;
	}

	protected void HandleDeviceMatchmakingTimeout(SOLBEZODiscoveredDevice device) {
		// Removal is left to the handler of OnReadyForDestruction; this object only unsubscribes.
		UnsubscribeAllListeners();
		OnReadyForDestruction(this);
	}

	protected void OnDestroy() {
		UnsubscribeAllListeners();
	}

	protected void UnsubscribeAllListeners() {
		if(_subscribedToEvents) {
			_device.OnWaveringStateChanged -= HandleDeviceWaveringStateChanged;
			_device.OnNameChanged -= HandleDeviceNameChanged;
			_device.OnMatchmakingTimeout -= HandleDeviceMatchmakingTimeout;
			_button.onClick.RemoveAllListeners();
			_button.onPointerDown.RemoveAllListeners();
			_button.onPointerUp.RemoveAllListeners();
			_subscribedToEvents = false;
		}
	}

	public SOLBEZOProductType GetProductType() {
		return _device.productType;
	}
}
