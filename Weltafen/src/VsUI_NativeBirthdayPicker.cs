/*
 * Button that, when pressed, logs an analytics event and opens a native date picker preset to
 * today. The chosen date is shown as MM/DD/YYYY and stored in SelectedDate.
 * DateRetrievedFromNativeDialogPicker is set so callers can tell that a date was picked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using UnityEngine.EventSystems;
using velridex;

namespace Weltafen
{
	public class VsUI_NativeBirthdayPicker : Button
	{
		TextMeshProUGUI m_text_InputText;
		TextMeshProUGUI m_text_Placeholder;

		public DateTime SelectedDate { get; private set; }
		public bool DateRetrievedFromNativeDialogPicker { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			// The "Text" and "Placeholder" children must already exist at Awake.
			m_text_InputText = base.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			m_text_Placeholder = base.transform.Find("Placeholder").GetComponent<TextMeshProUGUI>();
		}
		
		protected override void Start()
		{
			base.Start();
		}

		public override void OnPointerDown(PointerEventData eventData)
		{		
			// This runs on pointer down, not on click; UpdateText is passed as both callbacks of
			// OpenDatePicker.
			VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SIGNUP_BIRTHDAY);
			NativeDialog.OpenDatePicker(
				DateTime.Now.Year,
				DateTime.Now.Month,
				DateTime.Now.Day,
				UpdateText, UpdateText);
		}

		void UpdateText(DateTime dateTime)
		{
			// Pads month and day to two digits: month 7 and day 3 become "07" and "03".
			var month = dateTime.Month <= 9 ? "0" + dateTime.Month : dateTime.Month.ToString();
			var day = dateTime.Day <= 9 ? "0" + dateTime.Day : dateTime.Day.ToString();
			var year = dateTime.Year.ToString();
			
			// The placeholder is cleared so only the chosen date shows.
			m_text_Placeholder.text = string.Empty;
			m_text_InputText.text = month + "/" + day + "/" + year;
			this.SelectedDate = dateTime;
			this.DateRetrievedFromNativeDialogPicker = true;
		}
	}
}
