/*
 * Dropdown widget tied to a PlayerPrefs string. Initialize disables it when it is unavailable and
 * selects the option whose label matches the stored string. ToggleLanguage writes the visible
 * caption back to the same key.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class PauseScreenDropdown : PauseScreenWidget
{
	[SerializeField]
	protected TMP_Dropdown _dropDownObject;
	[SerializeField]
	protected string _playerPrefsKey;

	public override void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
	{
		base.Initialize(pauseMenu, displayType);
		
		if (!_available && gameObject.activeInHierarchy)
		{
			_dropDownObject.interactable = false;
		}

		if (gameObject.activeInHierarchy)
		{
			// The first option whose label matches is selected. If none matches, the dropdown
			// keeps its current value.
			for (int i = 0; i < _dropDownObject.options.Count; i++)
			{
				if (_dropDownObject.options[i].text == PlayerPrefs.GetString(_playerPrefsKey))
				{
					_dropDownObject.value = i;
					break;
				}
			}
		}
	}
	
	public void ToggleLanguage()
	{
		// The option label is stored, not its index, so Initialize can restore the choice only
		// while the option labels stay the same.
		String newValue = _dropDownObject.captionText.text;
		
		Debug.Log("Changing language to  " + newValue);
		
		PlayerPrefs.SetString(_playerPrefsKey, newValue);
	}
}
