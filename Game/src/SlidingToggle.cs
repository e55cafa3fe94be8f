/*
 * Turns a Slider into an on/off switch where values above 0.5 count as on. Each frame the fill
 * colour and the on and off image and text alphas follow the slider value. Releasing the pointer
 * either flips the switch on a tap or snaps to 0 or 1 after a drag. _onToggleChangedEvent fires
 * when the released value differs from the last recorded one, and on every HandleToggleClicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class SlidingToggle : MonoBehaviour, IPointerUpHandler, IPointerDownHandler  {

    [Header("References")]
    [SerializeField]
    protected TextMeshProUGUI _onText;
    [SerializeField]
    protected TextMeshProUGUI _offText;
    [SerializeField]
    protected Image _fillImage;
    [SerializeField]
    protected Image _onImage;
    [SerializeField]
    protected Image _offImage;
    [SerializeField]
    protected UnityEvent _onToggleChangedEvent;

    [Header("Settings")]
    [SerializeField]
    protected Color _onColor;
    [SerializeField]
    protected Color _offColor;

    protected Slider _slider;
    /// <summary>
    /// The lazy lookup lets Update and the public methods work even if Awake has not assigned
    /// _slider.
    /// </summary>
    protected Slider Slider
    {
        get
        {
            if (_slider == null)
            {
                _slider = gameObject.GetComponent<Slider>();
            }

            return _slider;
        }
    }
    
    protected bool _lastState;
    protected float _lastValue;
    protected bool _hasMoved;

    protected virtual void Awake()
    {
        if (Application.isPlaying) {
            _slider = gameObject.GetComponent<Slider>();
            _lastState = IsOn();
            _lastValue = _slider.value;
            // On set-top boxes the Slider component is disabled, leaving value changes to the
            // public methods.
            if (SOLBEZO.IsSetTopBox())
            {
                _slider.enabled = false;
            }
        }
    }

    void Update()
    {
        if (_fillImage != null)
        {
            // At a value of 0.25 the fill sits a quarter of the way to the on colour, the on image
            // and text have alpha 0.25 and the off ones 0.75. Only _fillImage is null-checked, so
            // the other four references must be assigned.
            _fillImage.color = Color.Lerp(_offColor, _onColor, Slider.value);
            Color onColor  = _onImage.color;
            Color onTextColor = _onText.color;
            onColor.a = onTextColor.a = Slider.value;
            _onImage.color = onColor;
            _onText.color = onTextColor;

            onColor.a = onTextColor.a = 1 - Slider.value;
            _offImage.color = onColor;
            _offText.color = onTextColor;
        }
    }

    public void HandleToggleClicked()
    {
        // Records the current state first, because ToggleSwitch flips relative to _lastState.
        _lastState = IsOn();
        ToggleSwitch();
        _onToggleChangedEvent.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _hasMoved = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // _hasMoved is set only through ValueChangedCheck; without it a release counts as a tap
        // and flips from the state stored at the previous release.
        if(!_hasMoved)
        {
            ToggleSwitch();
        }
        else if(Slider.value > 0.5f)
        {
            Slider.value = 1; 
        }
        else
        {
            Slider.value = 0;
        }

        if(_lastValue != Slider.value)
        {
            _lastValue = Slider.value;
            _onToggleChangedEvent.Invoke();
        }

        _lastState = IsOn();
    }

    public void ValueChangedCheck()
    {
        _hasMoved = true;
    }

    public bool IsOn()
    {
        bool isOn = Slider.value > 0.5f;
        return isOn;
    }

    /// <summary>
    /// Flips from the current value and returns the new state, but neither updates _lastState and
    /// _lastValue nor fires the event.
    /// </summary>
    public bool ToggleState()
    {
        bool isOn = IsOn();
        if(isOn)
        {
            Slider.value = 0;
        }
        else
        {
            Slider.value = 1;
        }
        return !isOn;
    }

    public void ToggleSwitch()
    {
        if(_lastState)
        {
            Slider.value = 0;
        }
        else
        {
            Slider.value = 1;
        }
    }

    /// <summary>
    /// Expects 0 or 1; it stores the new value and state so the next pointer release does not see a
    /// change and fire the event.
    /// </summary>
    public void HardSetSwitch(int isOn)
    {
        Slider.value = isOn;
        _lastValue = Slider.value;
        _lastState = IsOn();
    }

}
