/*
 * Lets a user adjust a DateTime with up and down buttons for day, month, year, hour, minute and
 * second. Init stores the starting value, wires the buttons and shows the value. Each press adds
 * or subtracts one unit from the stored value, redraws the text and raises OnTimestampChanged with
 * the new value. RemoveAllListeners clears the button wiring, and the colour methods restyle the
 * text and buttons.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TimestampWidget : RectTransformBehaviour {

	#region Members

	#region Serialized

	[Header("References")]
	[SerializeField]
	protected TextMeshProUGUI _timestampText = default;
	[SerializeField]
	protected Button _dayUpButton = default;
	[SerializeField]
	protected Button _dayDownButton = default;
	[SerializeField]
	protected Button _monthUpButton = default;
	[SerializeField]
	protected Button _monthDownButton = default;
	[SerializeField]
	protected Button _yearUpButton = default;
	[SerializeField]
	protected Button _yearDownButton = default;
	[SerializeField]
	protected Button _hourUpButton = default;
	[SerializeField]
	protected Button _hourDownButton = default;
	[SerializeField]
	protected Button _minuteUpButton = default;
	[SerializeField]
	protected Button _minuteDownButton = default;
	[SerializeField]
	protected Button _secondUpButton = default;
	[SerializeField]
	protected Button _secondDownButton = default;

	#endregion

	#region Public
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check even when nobody has
	/// subscribed.
	/// </summary>
	public Action<DateTime> OnTimestampChanged = delegate { };
	#endregion

	#region Protected
	/// <summary>
	/// The only copy of the edited value. It stays DateTime.MinValue until Init(DateTime) sets it.
	/// </summary>
	protected DateTime _configuredDateTime;
	#endregion

	#endregion

	#region Public Methods

	/// <summary>
	/// The value is set before the parameterless Init so that the first text shown reflects it.
	/// </summary>
	public void Init(DateTime timestamp) {
		_configuredDateTime = timestamp;

		Init();
	}

	/// <summary>
	/// Each call adds the handlers again, so call it once, or call RemoveAllListeners first.
	/// Otherwise a press applies its step once per registration.
	/// </summary>
	public void Init() {
        SetupListeners();

		RefreshPurchaseDateText();
	}

	public void RefreshPurchaseDateText() {
		// ToString() without a format uses the current culture's default date and time pattern.
		_timestampText.text = GetDateTime().ToString();
    }

	#endregion

	#region Protected Methods

	protected void SetupListeners() {
		_dayUpButton.onClick.AddListener(HandleDayUpButtonPressed);
		_dayDownButton.onClick.AddListener(HandleDayDownButtonPressed);

		_monthUpButton.onClick.AddListener(HandleMonthUpButtonPressed);
		_monthDownButton.onClick.AddListener(HandleMonthDownButtonPressed);

		_yearUpButton.onClick.AddListener(HandleYearUpButtonPressed);
		_yearDownButton.onClick.AddListener(HandleYearDownButtonPressed);

		_hourUpButton.onClick.AddListener(HandleHourUpButtonPressed);
		_hourDownButton.onClick.AddListener(HandleHourDownButtonPressed);

        _minuteUpButton.onClick.AddListener(HandleMinuteUpButtonPressed);
        _minuteDownButton.onClick.AddListener(HandleMinuteDownButtonPressed);

        _secondUpButton.onClick.AddListener(HandleSecondUpButtonPressed);
        _secondDownButton.onClick.AddListener(HandleSecondDownButtonPressed);
	}

    /// <summary>
    /// true gives grey text and white buttons at 0.3 alpha; false gives black text and opaque white
    /// buttons.
    /// </summary>
    public void SetWidgetActiveAppearance(bool active) {
		if (active) {
			SetTextColor(Color.grey);
			Color buttonColor = new Color(1f, 1f, 1f, 0.3f);
            SetButtonColor(buttonColor);
		}
		else {
            SetTextColor(Color.black);
            SetButtonColor(Color.white);
        }
    }

	/// <summary>
	/// Applies the colour to the image of all twelve buttons.
	/// </summary>
	public void SetButtonColor(Color color) {
		_dayUpButton.image.color = color;
		_dayDownButton.image.color = color;

		_monthUpButton.image.color = color;
		_monthDownButton.image.color = color;

		_yearUpButton.image.color = color;
		_yearDownButton.image.color = color;

		_hourUpButton.image.color = color;
		_hourDownButton.image.color = color;

		_minuteUpButton.image.color = color;
		_minuteDownButton.image.color = color;

		_secondUpButton.image.color = color;
		_secondDownButton.image.color = color;
	}

	public void SetTextColor(Color color) {
		_timestampText.color = color;
	}

	#region Input Events

	/// <summary>
	/// Day, hour, minute and second steps carry into larger units; for example, adding an hour at
	/// 23:00 moves to the next day. Stepping past DateTime.MinValue or MaxValue makes the Add call
	/// throw, and the stored value is left unchanged.
	/// </summary>
	protected void HandleDayUpButtonPressed() {
		DateTime newDateTime = GetDateTime().AddDays(1);
		SaveNewDateTime(newDateTime);
	}

	protected void HandleDayDownButtonPressed() {
		DateTime newDateTime = GetDateTime().AddDays(-1);
        SaveNewDateTime(newDateTime);
    }

	/// <summary>
	/// AddMonths keeps the day number where it can and otherwise clamps to the month's last day.
	/// For example, day 31 plus one month into a 30-day month gives day 30, and stepping back does
	/// not restore day 31.
	/// </summary>
	protected void HandleMonthUpButtonPressed() {
		DateTime newDateTime = GetDateTime().AddMonths(1);
		SaveNewDateTime(newDateTime);
    }

	protected void HandleMonthDownButtonPressed() {
		DateTime newDateTime = GetDateTime().AddMonths(-1);
        SaveNewDateTime(newDateTime);
    }

	/// <summary>
	/// A leap day stepped into a non-leap year becomes the 28th, the same clamping AddMonths uses.
	/// </summary>
	protected void HandleYearUpButtonPressed() {
		DateTime newDateTime = GetDateTime().AddYears(1);
        SaveNewDateTime(newDateTime);
    }

	protected void HandleYearDownButtonPressed() {
		DateTime newDateTime = GetDateTime().AddYears(-1);
        SaveNewDateTime(newDateTime);
    }

	protected void HandleHourUpButtonPressed() {
		DateTime newDateTime = GetDateTime().AddHours(1);
        SaveNewDateTime(newDateTime);
    }

	protected void HandleHourDownButtonPressed() {
		DateTime newDateTime = GetDateTime().AddHours(-1);
        SaveNewDateTime(newDateTime);
    }

    protected void HandleMinuteUpButtonPressed() {
        DateTime newDateTime = GetDateTime().AddMinutes(1);
        SaveNewDateTime(newDateTime);
    }

    protected void HandleMinuteDownButtonPressed() {
        DateTime newDateTime = GetDateTime().AddMinutes(-1);
        SaveNewDateTime(newDateTime);
    }

    protected void HandleSecondUpButtonPressed() {
        DateTime newDateTime = GetDateTime().AddSeconds(1);
        SaveNewDateTime(newDateTime);
    }

    protected void HandleSecondDownButtonPressed() {
        DateTime newDateTime = GetDateTime().AddSeconds(-1);
        SaveNewDateTime(newDateTime);
    }

	#endregion

	protected DateTime GetDateTime() {
		return _configuredDateTime;
	}

	/// <summary>
	/// The value is stored and the text refreshed before subscribers are notified, so the displayed
	/// text is already current when they run.
	/// </summary>
	protected void SaveNewDateTime(DateTime dateTime) {
		_configuredDateTime = dateTime;
		RefreshPurchaseDateText();

		OnTimestampChanged(GetDateTime());
    }

	/// <summary>
	/// Removes all runtime listeners on all twelve buttons, including any added outside this class.
	/// </summary>
	public void RemoveAllListeners() {
		_dayUpButton.onClick.RemoveAllListeners();
		_dayDownButton.onClick.RemoveAllListeners();

		_monthUpButton.onClick.RemoveAllListeners();
		_monthDownButton.onClick.RemoveAllListeners();

		_yearUpButton.onClick.RemoveAllListeners();
		_yearDownButton.onClick.RemoveAllListeners();

		_hourUpButton.onClick.RemoveAllListeners();
		_hourDownButton.onClick.RemoveAllListeners();

		_minuteUpButton.onClick.RemoveAllListeners();
		_minuteDownButton.onClick.RemoveAllListeners();

        _secondUpButton.onClick.RemoveAllListeners();
		_secondDownButton.onClick.RemoveAllListeners();

    }

	#endregion

}
