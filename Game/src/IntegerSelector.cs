/*
 * Treats a row of digit selectors as one base-ten number, with the last selector in the list as
 * the ones digit. Each read or write walks the list from the end and removes null entries as it
 * goes, so destroyed selectors drop out and the place values shift. Any digit change raises
 * OnIntegerChanged with the recomputed value. Only selectors present at Awake are subscribed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class IntegerSelector : MonoBehaviour
{
    [Header("References")]
    public List<DigitSelector> digitSelectors;

    public System.Action<int> OnIntegerChanged = integer => { };

    private void Awake()
    {
        for (int i = 0; i < digitSelectors.Count; i++)
        {
            digitSelectors[i].OnDigitChanged += HandleChangedDigit;
        }
    }

    public int GetInteger()
    {
        int integer = 0;
        int power = 0;
        for (int i = digitSelectors.Count - 1; i >= 0; i--)
        {
            if (digitSelectors[i] == null)
            {
                digitSelectors.RemoveAt(i);
            }
            else
            {
                // Example: digits [3,0,7] give 7×1 + 0×10 + 3×100 = 307.
                integer += digitSelectors[i].digit * (int)Mathf.Pow(10f, power);
                power++;
            }
        }
        return integer;
    }

    public void SetInteger(int integer)
    {
        int power = 0;
        for (int i = digitSelectors.Count - 1; i >= 0; i--)
        {
            if (digitSelectors[i] == null)
            {
                digitSelectors.RemoveAt(i);
            }
            else
            {
                // Example: 307 with three selectors gives 307%10=7, 30%10=0 and 3%10=3. Higher
                // digits that do not fit are dropped, so 1307 shows as 307.
                int digitValue = (integer / (int)Mathf.Pow(10f, power)) % 10;
                digitSelectors[i].SetDigit(digitValue);
                power++;
            }
        }
    }

    public void Increment()
    {
        // The upper bound is 10^n−1, so three selectors stop at 999.
        if (GetInteger() < Mathf.Pow(10f, digitSelectors.Count) - 1)
        {
            SetInteger(GetInteger() + 1);
        }
    }

    public void Decrement()
    {
        // The lower bound is zero; the value stops at 0, so no digit goes below 0.
        if (GetInteger() > 0)
        {
            SetInteger(GetInteger() - 1);
        }
    }

    private void HandleChangedDigit(int changedDigit)
    {
        // Notify any listeners that the integer has changed value
        if (OnIntegerChanged != null)
        {
            OnIntegerChanged(GetInteger());
        }
    }
}
