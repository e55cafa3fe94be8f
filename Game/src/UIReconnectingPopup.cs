/*
 * Shows a reconnecting popup that switches between a reconnection body and a "network disabled"
 * body, depending on whether the network type the target device relies on is available.
 * EnterScreen reads the device option from the reconnecting screen state, works out the offscreen
 * positions, and snaps to the matching state. It then fills in the disabled texts for that network
 * type and subscribes to availability changes, which ExitScreen removes. Later changes are
 * animated: the bodies slide horizontally in opposite directions while the header colour fades.
 * _networkingTypeDisabled records the current state, so a repeated event for that state does
 * nothing.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIReconnectingPopup : UIScalingPopup
{
    [Header("References")]
    [SerializeField] protected Button _exitButton;
    [SerializeField] protected Image _header;
    [SerializeField] protected TextMeshProUGUI _disabledHeaderText;
    [SerializeField] protected TextMeshProUGUI _disabledPromptText;
    [SerializeField] protected RectTransform _bodyMask;
    [SerializeField] protected RectTransform _reconnectionBody;
    [SerializeField] protected RectTransform _disabledBody;

    [Header("Config")]
    [SerializeField] protected DOTweenValues _changeStateAnimationValues = new DOTweenValues(0.5f, Ease.InOutExpo);
    [SerializeField] protected Color _reconnectionColor;
    [SerializeField] protected Color _disabledColor;
    [SerializeField] protected string _bluetoothDisabledHeaderString = "BLUETOOTH DISABLED";
    [SerializeField] protected string _bluetoothDisabledPromptString = "Please enable Bluetooth";
    [SerializeField] protected string _wifiDisabledHeaderString = "LOST WIFI SIGNAL";
    [SerializeField] protected string _wifiDisabledPromptString = "Please reconnect to WIFI";

    protected ScreenFlowStateReconnecting _reconnectingScreenState;
    protected SOLBEZODiscoveredDeviceOption _targetDeviceOption;
    protected NetworkingType _reliantNetworkingType;
    /// <summary>
    /// True while the disabled body is shown or sliding in. It is set by the snap methods and by
    /// HandleNetworkingAvailabilityChanged.
    /// </summary>
    protected bool _networkingTypeDisabled;

    protected Sequence _activeAnimationSequence;

    /// <summary>
    /// Offscreen X positions computed in EnterScreen: negative (left) for the reconnection body,
    /// positive (right) for the disabled body.
    /// </summary>
    protected float _reconnectingBodyOffscreenPosition;
    protected float _disabledBodyOffscreenPosition;

    /// <summary>
    /// The no-op default lets subclasses invoke the delegate with no subscribers without a null
    /// check.
    /// </summary>
    public Action<SOLBEZODiscoveredDevice> OnDeviceManuallySelected = (a) => { };

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // The cast throws InvalidCastException unless the state is a ScreenFlowStateReconnecting.
        _reconnectingScreenState = (ScreenFlowStateReconnecting)screenFlowState;
        _exitButton.onClick.AddListener(HandleCloseButtonPressed);

        _targetDeviceOption = _reconnectingScreenState.GetDeviceOption();
        _reliantNetworkingType = SOLBEZO.GetReliantNetworkingType(_targetDeviceOption.connectionType);

        if(_reconnectionBody != null)
        {
            // Half the body width plus half the mask width places a centred body just past the
            // mask edge. Example: a 400-wide body and a 600-wide mask give -(200+300) = -500, so
            // the body's right edge sits at -300, the mask's left edge.
            _reconnectingBodyOffscreenPosition = ((_reconnectionBody.rect.width / 2)
                                                  + (_bodyMask.rect.width / 2)) * -1;
        }
        if (_disabledBody)
        {
            _disabledBodyOffscreenPosition = (_disabledBody.rect.width / 2)
                                             + (_bodyMask.rect.width / 2);
        }

        // The initial state is placed without animation, using the offscreen positions computed
        // above, before the bodies are activated.
        if (SOLBEZO.IsNetworkAvailable(_reliantNetworkingType) == true)
            SnapToReconnection();
        else
            SnapToDisabled();

        if (_reconnectionBody != null)
            _reconnectionBody.gameObject.SetActive(true);
        if (_disabledBody)
            _disabledBody.gameObject.SetActive(true);

        // ReachableInternet is accepted without setting any disabled texts; any other unlisted
        // type only logs an error.
        if(_reliantNetworkingType == NetworkingType.WifiConnection)
        {
            _disabledHeaderText.text = _wifiDisabledHeaderString;
            _disabledPromptText.text = _wifiDisabledPromptString;
        }
        else if(_reliantNetworkingType == NetworkingType.Bluetooth)
        {
            _disabledHeaderText.text = _bluetoothDisabledHeaderString;
            _disabledPromptText.text = _bluetoothDisabledPromptString;
        }
        else if(_reliantNetworkingType != NetworkingType.ReachableInternet)
            Debug.LogErrorFormat("Unsupported Networking Type: {0}", _reliantNetworkingType);

        // This is a static event, so the handler keeps this popup referenced until ExitScreen
        // removes it.
        SOLBEZO.OnNetworkingAvailabilityChanged += HandleNetworkingAvailabilityChanged;
    }

    public override void ExitScreen()
    {
        _exitButton.onClick.RemoveListener(HandleCloseButtonPressed);
        SOLBEZO.OnNetworkingAvailabilityChanged -= HandleNetworkingAvailabilityChanged;
        base.ExitScreen();
    }

    private void HandleNetworkingAvailabilityChanged()
    {
        // Despite the name, this is the availability of _reliantNetworkingType, which can also be
        // Bluetooth or internet.
        bool wifiAvailable = SOLBEZO.IsNetworkAvailable(_reliantNetworkingType);

        // On a state change any running transition is killed first so two tweens never drive the
        // same bodies; the next tween then starts from wherever the bodies stopped.
        if (_activeAnimationSequence != null && wifiAvailable == _networkingTypeDisabled)
            _activeAnimationSequence.Kill();
        // Only real transitions act. Available while disabled tweens to reconnection, and
        // unavailable while enabled tweens to disabled.
        if (wifiAvailable == true)
        {
            if (_networkingTypeDisabled == true)
            {
                _networkingTypeDisabled = false;
                TweenToReconnection();
            }
        }
        else
        {
            if (_networkingTypeDisabled == false)
            {
                _networkingTypeDisabled = true;
                TweenToDisabled();
            }
        }
    }

    /// <summary>
    /// Instant placement used on entry. It also sets _networkingTypeDisabled, so later events
    /// compare against the state that was snapped.
    /// </summary>
    protected virtual void SnapToReconnection()
    {
        _reconnectionBody.anchoredPosition = new Vector2(0, _reconnectionBody.anchoredPosition.y);
        _disabledBody.anchoredPosition = new Vector2(_disabledBodyOffscreenPosition, _disabledBody.anchoredPosition.y);

        _header.color = _reconnectionColor;
        _networkingTypeDisabled = false;
    }

    protected virtual void SnapToDisabled()
    {
        _reconnectionBody.anchoredPosition = new Vector2(_reconnectingBodyOffscreenPosition, _reconnectionBody.anchoredPosition.y);
        _disabledBody.anchoredPosition = new Vector2(0, _disabledBody.anchoredPosition.y);

        _header.color = _disabledColor;
        _networkingTypeDisabled = true;
    }

    protected virtual void TweenToReconnection()
    {
        // Append starts the sequence and each Join starts at the same time, so both slides and the
        // colour fade run together with the same timing values.
        _activeAnimationSequence = DOTween.Sequence();
        _activeAnimationSequence.Append(_disabledBody.DOAnchorPosX(_disabledBodyOffscreenPosition, _changeStateAnimationValues));
        _activeAnimationSequence.Join(_reconnectionBody.DOAnchorPosX(0, _changeStateAnimationValues));
        _activeAnimationSequence.Join(_header.DOColor(_reconnectionColor, _changeStateAnimationValues));
    }

    protected virtual void TweenToDisabled()
    {
        _activeAnimationSequence = DOTween.Sequence();
        _activeAnimationSequence.Append(_disabledBody.DOAnchorPosX(0, _changeStateAnimationValues));
        _activeAnimationSequence.Join(_reconnectionBody.DOAnchorPosX(_reconnectingBodyOffscreenPosition, _changeStateAnimationValues));
        _activeAnimationSequence.Join(_header.DOColor(_disabledColor, _changeStateAnimationValues));
    }

    /// <summary>
    /// Empty hook that device-listing subclasses override.
    /// </summary>
    public virtual void ShowDevices()
    {
        
    }
}
