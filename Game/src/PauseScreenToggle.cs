/*
 * Binds a sliding switch to a boolean preference chosen through GeneralConfig. Initialize loads
 * the current value and hard-sets the switch; the new-pack notification preference is read from
 * PushNotificationHelper and followed through its change event. Toggle handlers come in pairs: the
 * plain ones read a switch the user already moved, while the ...ByButtonPress ones flip it first.
 * Both kinds save the pref, apply the setting locally and send it to the remote device from a
 * networked input device. OnDestroy removes the listener that Initialize added.
 */
using System;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PauseScreenToggle : PauseScreenWidget
{
	[SerializeField]
	protected Image _toggleIcon;
	[SerializeField]
	protected TextMeshProUGUI _toggleText;
	[SerializeField]
	protected SlidingToggle _sliderObject;
	[SerializeField]
	protected NavigationButton _navigationButton;
	[SerializeField]
	protected GeneralConfig.EmojiCharadesBoolPref _playerPrefVariable;
	[SerializeField]
	protected bool _disableOnX1;
	[SerializeField]
	protected GameObject _disabledTextObject;

	/// <summary>
	/// True when _disableOnX1 is set and an X1 connection exists; the switch is then replaced by
	/// _disabledTextObject.
	/// </summary>
	protected bool _showDisabledText;

	/// <summary>
	/// Assigned only when Initialize runs while the object is active, and used by both
	/// SavePrefValue and TogglePrefValue.
	/// </summary>
	protected PlayerPrefBool _playerPrefInfo;

	#region Initialization
	public override void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
	{
		base.Initialize(pauseMenu, displayType);

		if (!_available && gameObject.activeInHierarchy)
		{
			_sliderObject.gameObject.GetComponent<Slider>().interactable = false;
		}

		if (gameObject.activeInHierarchy)
		{
			_playerPrefInfo = GeneralConfig.Singleton().GetBoolPrefInfo(_playerPrefVariable);
			bool value;
			if (_playerPrefVariable == GeneralConfig.EmojiCharadesBoolPref.OptedIntoNewPackNotifications)
			{
				value = PushNotificationHelper.WillReceiveNewPackNotifications();
				// This listener is added once per Initialize and removed in OnDestroy under the
				// same pref check.
				PushNotificationHelper.Singleton().OnPushNotificationsEnabledChanged.AddListener(HandlePushNotificationsEnabledChanged);
			}
			else
			{
				value = _playerPrefInfo.LoadValue();
			}
			_showDisabledText = _disableOnX1 && SOLBEZO.HasX1Connection();
			SetToggleEnabled(!_showDisabledText);
			// Convert.ToInt32 turns true into 1 and false into 0 for HardSetSwitch.
			_sliderObject.HardSetSwitch(Convert.ToInt32(value));
		}

		// On a set-top box the navigation button is made interactable whether or not the widget is
		// available.
		if (SOLBEZO.IsSetTopBox())
		{
			_navigationButton.interactable = true;
		}
	}
	#endregion // Initialization
	
	/// <summary>
	/// Switches between the slider with its optional icon and text, and the optional disabled-text
	/// object, so only one of the two is visible.
	/// </summary>
	protected void SetToggleEnabled(bool enabled)
	{
		_sliderObject.gameObject.SetActive(enabled);
		if (_toggleIcon != null)
		{
			_toggleIcon.gameObject.SetActive(enabled);
		}
		if (_toggleText != null)
		{
			_toggleText.gameObject.SetActive(enabled);
		}
		if (_disabledTextObject != null)
		{
			_disabledTextObject.SetActive(!enabled);
		}
	}

	#region Toggle State
	/// <summary>
	/// Reads the state the slider already holds and does not flip it.
	/// </summary>
	protected bool SavePrefValue()
	{
		bool value = _sliderObject.IsOn();
		_playerPrefInfo.SetValue(value);
		return value;
	}

	/// <summary>
	/// Flips the slider and saves the new state, for presses that do not move the slider
	/// themselves.
	/// </summary>
	protected bool TogglePrefValue()
	{
		bool value = _sliderObject.ToggleState();
		_playerPrefInfo.SetValue(value);
		return value;
	}

	public void ToggleMusic()
	{
		SetMusicEnabled(SavePrefValue());
	}

	public void ToggleSFX()
	{
		SetSFXEnabled(SavePrefValue());
	}

	public void ToggleMusicByButtonPress()
	{
		SetMusicEnabled(TogglePrefValue());
	}

	public void ToggleSFXByButtonPress()
	{
		SetSFXEnabled(TogglePrefValue());
	}

	public void ToggleGiphy()
	{
		SetGiphyEnabled(SavePrefValue());
	}

	public void ToggleGiphyByButtonPress()
	{
		SetGiphyEnabled(TogglePrefValue());
	}

	/// <summary>
	/// This pref is not written through _playerPrefInfo. Turning it off happens at once, but
	/// turning it on needs the confirmation popup on the primary machine, and the switch is updated
	/// by HandlePushNotificationsEnabledChanged.
	/// </summary>
	public void ToggleOptedIntoNewPackNotificationsByButtonPress()
	{
		if(PushNotificationHelper.WillReceiveNewPackNotifications())
		{
			PushNotificationHelper.SetOptedIntoNewPackNotifications(false);
		}
		else
		{
			ScreenFlowStatePushNotificationRequestPopup_NewPacks newPacksConfirmation = new ScreenFlowStatePushNotificationRequestPopup_NewPacks(HandleAcceptedNewPackNotifications, HandleDeclinedNewPackNotifications);
			ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).PushState(newPacksConfirmation);
		}
	}

	protected void HandleAcceptedNewPackNotifications()
	{
		PushNotificationHelper.SetOptedIntoNewPackNotifications(true);
	}

	protected void HandleDeclinedNewPackNotifications()
	{
		PushNotificationHelper.SetOptedIntoNewPackNotifications(false);
	}

	protected void SetMusicEnabled(bool value)
	{
		AudioManager.Singleton().music.SetMusicEnabled(value);
		// The setting is mirrored only from a networked input device that has no local secondary
		// display; SFX and Giphy below use the same rule.
		if (!SOLBEZO.HasLocalSecondaryDisplay() && SOLBEZO.IsNetworkLayerActive() && _stateMachine.deviceRole == SOLBEZODeviceRole.Input)
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SetMusicEnabled(value);
		}
	}

	protected void SetSFXEnabled(bool value)
	{
		AudioManager.Singleton().SetSfxEnabled(value);
		if (!SOLBEZO.HasLocalSecondaryDisplay() && SOLBEZO.IsNetworkLayerActive() && _stateMachine.deviceRole == SOLBEZODeviceRole.Input)
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SetSfxEnabled(value);
		}
	}

	protected void SetGiphyEnabled(bool value)
	{
		GiphyManager.Singleton.SetGiphyEnabled(value);
		if (!SOLBEZO.HasLocalSecondaryDisplay() && SOLBEZO.IsNetworkLayerActive() && _stateMachine.deviceRole == SOLBEZODeviceRole.Input)
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SetGiphyEnabled(value);
		}
	}
	
	protected void HandlePushNotificationsEnabledChanged()
	{
		if (_playerPrefVariable == GeneralConfig.EmojiCharadesBoolPref.OptedIntoNewPackNotifications)
		{
			bool value = PushNotificationHelper.WillReceiveNewPackNotifications();
			_sliderObject.HardSetSwitch(Convert.ToInt32(value));
		}
	}
	
	protected void OnDestroy()
	{
		if (_playerPrefVariable == GeneralConfig.EmojiCharadesBoolPref.OptedIntoNewPackNotifications)
		{
			PushNotificationHelper.Singleton().OnPushNotificationsEnabledChanged.RemoveListener(HandlePushNotificationsEnabledChanged);
		}
    }
	#endregion // Toggle State
}
