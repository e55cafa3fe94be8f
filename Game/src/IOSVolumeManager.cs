/*
 * Drives a native plugin's mute-switch override from volume-button presses, mute-switch changes
 * and SOLBEZO connection events. Initialize fetches the plugin, syncs the current mute state and
 * subscribes. Deinitialize removes the same subscriptions and reads the stored flag so the
 * optional disconnect handlers are paired correctly. A volume press or an Airplay connection turns
 * the override on. When disabling is allowed, a mute-switch change while not on Airplay turns it
 * off, and so does an Airplay disconnect, but only if the override did not come from a volume
 * press.
 */
using UnityEngine;

public class IOSVolumeManager
{
    #region protected properties

    protected IOSVolumeManagerPlugin _volumeUtility;
    protected bool _isMuted;
    protected bool _overridingMute;
    protected bool _volumeSwitchMuteOverride;
    protected bool _allowMuteOverrideDisabling;

    #endregion protected properties

    #region public methods

    public void Initialize(bool allowMuteOverrideDisabling = false)
    {
        _volumeUtility = IOSVolumeManagerPlugin.Singleton();
        _allowMuteOverrideDisabling = allowMuteOverrideDisabling;
        // Syncs the initial switch state before listening; when disabling is allowed and there is
        // no Airplay connection, this also clears the override.
        MuteStateChanged(_volumeUtility.isMuted);
        _volumeUtility.onMuteSwitchChanged.AddListener(MuteStateChanged);
        _volumeUtility.onVolumeUpPressed.AddListener(VolumeButtonPressed);
        _volumeUtility.onVolumeDownPressed.AddListener(VolumeButtonPressed);

        SOLBEZO.OnConnected += HandleSOLBEZOConnected;
        if (_allowMuteOverrideDisabling)
        {
            SOLBEZO.OnUnexpectedDisconnect += HandleUnexpectedDisconnect;
            SOLBEZO.OnManualDisconnect += HandleManualDisconnect;
        }
    }

    public void Deinitialize()
    {
        SOLBEZO.OnConnected -= HandleSOLBEZOConnected;
        if (_allowMuteOverrideDisabling)
        {
            SOLBEZO.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
            SOLBEZO.OnManualDisconnect -= HandleManualDisconnect;
        }
        _volumeUtility.onMuteSwitchChanged.RemoveListener(MuteStateChanged);
        _volumeUtility.onVolumeUpPressed.RemoveListener(VolumeButtonPressed);
        _volumeUtility.onVolumeDownPressed.RemoveListener(VolumeButtonPressed);
    }

    #endregion public methods

    #region protected methods

    protected void MuteStateChanged(bool isMuted)
    {
        if(_isMuted != isMuted)
        {
            _isMuted = isMuted;
        }
        if (_allowMuteOverrideDisabling && SOLBEZO.GetActiveConnectionType() != SOLBEZOConnectionType.Airplay)
        {
            SetMuteOverride(false);
        }
    }

    protected void VolumeButtonPressed()
    {
        // Equivalent to: always when disabling is not allowed, otherwise only while the switch
        // reads muted.
        if ((_allowMuteOverrideDisabling && _isMuted) || !_allowMuteOverrideDisabling)
        {
            // Marks the override as button-driven so that an Airplay disconnect leaves it on.
            _volumeSwitchMuteOverride = true;
            SetMuteOverride(true);
        }
    }

    protected void SetMuteOverride(bool overrideMute)
    {
        // The button-driven flag is cleared only on an actual change from on to off.
        if(_overridingMute != overrideMute)
        {
            if(overrideMute == false)
            {
                _volumeSwitchMuteOverride = false;
            }
        }

        _overridingMute = overrideMute;
        // The plugin is updated on every call, even when the value has not changed.
        _volumeUtility.SetOverrideMuteSwitch(_overridingMute);
    }

    protected void HandleSOLBEZOConnected(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption)
    {
        // A connection without a device option never turns the override on.
        if (deviceOption != null && connectionType == SOLBEZOConnectionType.Airplay)
        {
            SetMuteOverride(true);
        }
    }

    protected void HandleUnexpectedDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? deviceRole)
    {
        TryToDisableMuteOverrideFromAirplayDisconnect(deviceOption);
    }

    protected void HandleManualDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole deviceRole, bool requestedfromOtherDevice)
    {
        TryToDisableMuteOverrideFromAirplayDisconnect(deviceOption);
    }

    protected void TryToDisableMuteOverrideFromAirplayDisconnect(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        if (_allowMuteOverrideDisabling && deviceOption != null && deviceOption.connectionType == SOLBEZOConnectionType.Airplay)
        {
            if (!_volumeSwitchMuteOverride)
            {
                SetMuteOverride(false);
            }
        }
    }

    #endregion protected methods
}
