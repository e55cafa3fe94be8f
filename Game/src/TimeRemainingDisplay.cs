/*
 * Shows a two-digit count and a unit word, such as "05 DAYS", either for the time left on the
 * active pass or for a given day count. For the pass, it chooses between the lifetime and
 * limited-time objects, turns the remaining TimeSpan into a count and unit with
 * GetPassTimeRemainingValues, and writes the digits with ShowTimeRemaining. Counts round up to the
 * next whole unit and use the singular word when the result is one.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TimeRemainingDisplay : RectTransformBehaviour {

	#region Enums
	public enum UnitOfTime
	{
		Days,
		Hours,
		Minutes
	}
	#endregion

	#region Members

	#region Serialized

	[Header("References")]
	[SerializeField]
	protected RectTransform _limitedTimeObject = default;
	[SerializeField]
	protected RectTransform _liftetimeObject = default;
	[SerializeField]
	protected TextMeshProUGUI _tensDigit = default;
	[SerializeField]
	protected TextMeshProUGUI _onesDigit = default;
	[SerializeField]
	protected TextMeshProUGUI _unitOfTimeText = default;

	#endregion

	#endregion

	#region Public Methods

	public void ShowTimeRemainingOnActivePass() {
		IAPActiveProduct activeIAPProduct = PassManager.Singleton().GetLastActiveProduct();
		if (PassManager.Singleton().HasActivePass(activeIAPProduct)) {
			PassType passType = PassManager.Singleton().GetActivePassType(activeIAPProduct);
            // The digits are still written for a lifetime pass, but only the lifetime object is
            // made visible.
            bool isLifetimePass = passType == PassType.Lifetime;	
			_liftetimeObject.gameObject.SetActive(isLifetimePass);
			_limitedTimeObject.gameObject.SetActive(!isLifetimePass);

			TimeSpan timeRemainingTimeSpan = PassManager.Singleton().GetActivePassTimeRemaining(activeIAPProduct);
			int daysRemainingInt = 0;
			string unitOfTime = string.Empty;

			GetPassTimeRemainingValues(timeRemainingTimeSpan, out daysRemainingInt, out unitOfTime);

            ShowTimeRemaining(daysRemainingInt, unitOfTime);
		}
		else {
			Debug.LogError("No active pass on this device!");
		}
	}

    //Use this for the Pack Rotation
    public void ShowPackRotationDaysRemaining(int daysRemaining) {
		// Negative counts become 0. Example: 1 gives "01 DAY", and 0 gives "00 DAYS".
		daysRemaining = Mathf.Clamp(daysRemaining, 0, 999999999);
		string unitOfTime = "DAYS";
		if (daysRemaining == 1) {
			unitOfTime = "DAY";
        }
		
        ShowTimeRemaining(daysRemaining, unitOfTime);
	}

    public void ShowTimeRemaining(int numberOfTimeUnits, string unitOfTime) {
        // Values below 10 get a leading zero. Values of 100 or more show only their last two
        // digits, so 123 is displayed as 23.
        if (numberOfTimeUnits < 10) {
            _tensDigit.text = "0";
            _onesDigit.text = numberOfTimeUnits.ToString();
        }
        else {
            string numberAsString = numberOfTimeUnits.ToString();
            _tensDigit.text = numberAsString[numberAsString.Length - 2].ToString();
            _onesDigit.text = numberAsString[numberAsString.Length - 1].ToString();
        }

        if (_unitOfTimeText != null) {
            // The unit is upper-cased here, so callers may pass it in any case.
            _unitOfTimeText.text = unitOfTime.ToUpper();
        }
    }
    #endregion

    /// <summary>
    /// Rounds up within the largest non-zero unit, and only the next smaller unit is checked.
    /// Examples: 2 days 3 hours gives 3 DAYS, but 2 days 0 hours 30 minutes gives 2 DAYS. 0 days 5
    /// hours 10 minutes gives 6 HOURS, and 40 minutes gives 41 MINUTES.
    /// </summary>
    public void GetPassTimeRemainingValues(TimeSpan timeSpan, out int timeUnitsValue, out string timeUnitsType) {
		timeUnitsValue = 0;
		timeUnitsType = string.Empty;
		if (timeSpan.Days > 0) {
            timeUnitsValue = timeSpan.Days;
			if (timeSpan.Hours > 0) {
				timeUnitsValue += 1;
            }
            timeUnitsValue = Mathf.Clamp(timeUnitsValue, 0, 999999999);

			string unitOfTime = "DAYS";
            if (timeUnitsValue == 1) {
                unitOfTime = "DAY";
            }
			timeUnitsType = unitOfTime;
        }
		else if (timeSpan.Hours > 0) {
			timeUnitsValue = timeSpan.Hours;
            if (timeSpan.Minutes > 0) {
                timeUnitsValue += 1;
            }
            timeUnitsValue = Mathf.Clamp(timeUnitsValue, 0, 999999999);

            string unitOfTime = "HOURS";
            if (timeUnitsValue == 1) {
                unitOfTime = "HOUR";
            }
            timeUnitsType = unitOfTime;
        }
		else {
			// The +1 means a span under one minute, including zero, shows 1 MINUTE. A negative
			// span such as -5 minutes gives -4, which the clamp turns into 0 MINUTES.
			timeUnitsValue = (timeSpan.Minutes + 1);//min 1
			timeUnitsValue = Mathf.Clamp(timeUnitsValue, 0, 999999999);

			string unitOfTime = "MINUTES";
			if (timeUnitsValue == 1) {
				unitOfTime = "MINUTE";
			}
			timeUnitsType = unitOfTime;
        }
    }

	/// <summary>
	/// None and Lifetime have no duration; every other pass type does.
	/// </summary>
	public static bool PassTypeHasDuration(PassType passType) {
		return passType switch {
			PassType.None => false,
			PassType.Lifetime => false,
            _ => true,
        };
    }
}
