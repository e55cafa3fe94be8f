/*
 * Day dropdown whose options run "01".."NN" to match the month and year chosen in the sibling
 * dropdowns. Awake lists the days of the current month and finds the siblings under the same
 * parent. Start selects today and subscribes to changes in both siblings. UpdateOptions rebuilds
 * the list and keeps the selected day when it still exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
	public class VsUI_DropdownDay : Dropdown
	{
		VsUI_DropdownYear m_Dropdown_Year;
		VsUI_DropdownMonth m_Dropdown_Month;

		protected override void Awake()
		{
			base.Awake();

			base.options = new List<OptionData>();

			DateTime currentDate = System.DateTime.Now;
			int n_days = DateTime.DaysInMonth(currentDate.Year, currentDate.Month);

			if (base.value > n_days) {
				base.value = n_days;
			}

			for (int i = 1; i <= n_days; i++) {
				// Pads to two digits, so 7 becomes "07".
				base.options.Add(new OptionData { text = (i < 10 ? "0" + i.ToString() : i.ToString()) });
			}

			m_Dropdown_Year = transform.parent.GetComponentInChildren<VsUI_DropdownYear>();
			m_Dropdown_Month = transform.parent.GetComponentInChildren<VsUI_DropdownMonth>();
		}

		protected override void Start()
		{
			base.Start();

			// value is a zero-based index, so day 15 is index 14.
			base.value = System.DateTime.Now.Day-1;

			m_Dropdown_Year.onValueChanged.AddListener(UpdateOptions);
			m_Dropdown_Month.onValueChanged.AddListener(UpdateOptions);
		}

		void UpdateOptions(int n = 0)
		{
			// The index is saved before the options are replaced.
			int n_day_index = base.value;
			base.options = new List<OptionData>();

			// The year comes from the selected year option's text and the month from index + 1;
			// day 1 is used only to get the month's length.
			DateTime selectedDate = new System.DateTime(
												int.Parse(m_Dropdown_Year.options[m_Dropdown_Year.value].text),
												m_Dropdown_Month.value+1,
												1);
			
			int n_days = DateTime.DaysInMonth(selectedDate.Year, selectedDate.Month);

			for (int i = 1; i <= n_days; i++) {
				base.options.Add(new OptionData { text = (i < 10 ? "0" + i.ToString() : i.ToString()) });
			}

			// For example, index 30 (the 31st) in a 28-day February becomes 27, the 28th.
			if (base.value > n_days - 1) {
				base.value = n_days - 1;
			} else {
				base.value = n_day_index;
			}

			// Refreshes the caption after the option list has been replaced.
			RefreshShownValue();
		}
	}	
}
