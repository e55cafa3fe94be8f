/*
 * Lets the user step a single digit from 0 to 9 with two buttons, wrapping at both ends, and
 * reports each change through OnDigitChanged.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DigitSelector : MonoBehaviour
{
    [Header("References")]
    public TextMeshProUGUI digitText;
    public Button increaseButton;
    public Button decreaseButton;

    private int _digit = 0;

    public System.Action<int> OnDigitChanged = delegate (int a) { } ;

    public int digit
    {
        get { return _digit; }
    }

    private void Awake()
    {
        // The initial 0 is shown without raising OnDigitChanged.
        digitText.text = _digit.ToString();

        increaseButton.onClick.AddListener(HandleIncreaseButtonPressed);
        decreaseButton.onClick.AddListener(HandleDecreaseButtonPressed);
    }

    void HandleIncreaseButtonPressed()
    {
        _digit++;
        // Wraps at the top: increase at 9 gives 0, and the decrease handler below wraps 0 to 9 the
        // same way.
        if(_digit > 9)
        {
            _digit = 0;
        }

        HandleDigitChanged();
    }

    void HandleDecreaseButtonPressed()
    {
        _digit--;
        if (_digit < 0)
        {
            _digit = 9;
        }

        HandleDigitChanged();
    }

    void HandleDigitChanged()
    {
        digitText.text = _digit.ToString();

        if (OnDigitChanged != null)
        {
            OnDigitChanged(_digit);
        }
    }

    public void SetDigit(int inDigit)
    {
        // Out-of-range input is logged and replaced by 0, and the change event still fires, so
        // SetDigit(12) reports 0.
        if (inDigit > 9 || inDigit < 0)
        {
            Debug.LogErrorFormat("{0} is not a digit! Setting to 0.", inDigit);
            inDigit = 0;
        }

        _digit = inDigit;

        HandleDigitChanged();
    }
}
