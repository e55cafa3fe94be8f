/*
 * Month dropdown listing January through December in order, so option index i is month i + 1.
 * Awake fills the list and Start selects the current month. The day dropdown depends on this order
 * when it adds 1 to the selected index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
	public class VsUI_DropdownMonth : Dropdown
	{
		protected override void Awake()
		{
			base.Awake();
			
			List<OptionData> list = new List<OptionData>();

			list.Add(new OptionData {text = "January"});
			list.Add(new OptionData {text = "February"});
			list.Add(new OptionData {text = "March"});
			list.Add(new OptionData {text = "April"});
			list.Add(new OptionData {text = "May"});
			list.Add(new OptionData {text = "June"});
			list.Add(new OptionData {text = "July"});
			list.Add(new OptionData {text = "August"});
			list.Add(new OptionData {text = "September"});
			list.Add(new OptionData {text = "October"});
			list.Add(new OptionData {text = "November"});
			list.Add(new OptionData {text = "December"});

			base.options = list;
		}

		protected override void Start()
		{
			base.Start();
			// For example, month 3 gives index 2.
			base.value = System.DateTime.Now.Month -1;
		}
	}	
}
