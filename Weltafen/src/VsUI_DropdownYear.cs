/*
 * Year dropdown that lists the current year first and counts down, selecting the current year.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
	public class VsUI_DropdownYear : Dropdown
	{
		protected override void Awake()
		{
			base.Awake();

			base.options = new List<OptionData>();

			int n_current_year = System.DateTime.Now.Year;
			int n_min_year = n_current_year - 100;

			// The strict > leaves out current − 100, so exactly 100 years are listed.
			for (int i = n_current_year; i > n_min_year; i--) {
				base.options.Add(new OptionData { text = i.ToString() });
			}

			base.value = 0;
		}
	}	
}
