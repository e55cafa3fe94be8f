/*
 * Groups discovered connection options that all route to one physical device, and derives the
 * device's name, product type and wavering flag from them. Options come in through
 * AddDiscoveredDeviceOption, which accepts a new connection type but merges or rejects a repeat of
 * one already held. Each accepted option's timeout and state events are then handled here. When
 * the last option times out, the device raises its own OnMatchmakingTimeout and detaches from
 * everything. Name and wavering changes are also passed on as events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

// Object independent of whatever UI
public class SOLBEZODiscoveredDevice
{
    /// <summary>
    /// Every entry routes to the same device; each new option is checked against the whole list
    /// before it is added.
    /// </summary>
    protected List<SOLBEZODiscoveredDeviceOption> _discoveredDeviceOptions = new List<SOLBEZODiscoveredDeviceOption>();
    /// <summary>
    /// True only while every held option is in the wavering state; see IsDeviceWavering.
    /// </summary>
    protected bool _wavering;
    /// <summary>
    /// Longest device name seen so far. It stays null until the first option arrives, and
    /// TryToUpdateName relies on that.
    /// </summary>
    protected string _deviceName;
    protected string _deviceDisplayName;
    protected SOLBEZOProductType _productType;

    public SOLBEZODiscoveredDevice(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        AddDiscoveredDeviceOption(deviceOption);
    }

    public SOLBEZODiscoveredDevice(List<SOLBEZODiscoveredDeviceOption> deviceOptions)
    {
        for (int i = 0; i < deviceOptions.Count; i++)
        {
            AddDiscoveredDeviceOption(deviceOptions[i]);
        }
    }

    public ReadOnlyCollection<SOLBEZODiscoveredDeviceOption> discoveredDeviceOptions
    {
        get
        {
            return _discoveredDeviceOptions.AsReadOnly();
        }
    }

    public bool wavering
    {
        get
        {
            return _wavering;
        }
    }

    public SOLBEZOProductType productType
    {
        get
        {
            return _productType;
        }
    }

    /// <summary>
    /// Null options are ignored. An option is added only if every held option routes to the same
    /// device and none shares its connection type. With [Cast] held, a same-device Airplay option
    /// is added, while a second Cast option is never added and at most updates the held one.
    /// </summary>
    public void AddDiscoveredDeviceOption(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        if (deviceOption != null)
        {
            bool add = false;

            if (_discoveredDeviceOptions.Count <= 0) //First!
            {
                add = true;
                // The list is still empty here, so a wavering first option yields true and a
                // stable one yields false.
                _wavering = IsDeviceWavering(deviceOption.GetState());
                _productType = deviceOption.productType;
                TryToUpdateName(deviceOption);
            }
            else
            {
                // Check that this option was the same device as the already added options
                for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
                {
                    // If its a different device from the other options we should throw an error and not add it
                    if (!SOLBEZODiscoveredDeviceOption.IsRouteToSameDevice(_discoveredDeviceOptions[i], deviceOption))
                    {
                        Debug.LogError(deviceOption.deviceDisplayName + " is not a route to the device referenced by other options on this object.");
                        add = false;
                        break;
                    }

                    // If its same device, but a different connectionType... carry on!
                    else if (_discoveredDeviceOptions[i].connectionType != deviceOption.connectionType)
                    {
                        add = true;
                        TryToUpdateName(deviceOption);
                    }

                    // If its the same device, and same connectiontype
                    else
                    {
                        Debug.Log("Both devices are connectionType " + deviceOption.connectionType);
                        bool newRecord = false;

                        // If new available data has more info than recorded data, rewrite old
                        if (_discoveredDeviceOptions[i].shortenedBroadcast != deviceOption.shortenedBroadcast)
                        {
                            // Overwrite old data only with full broadcast, don't overwrite with a new shortened broadcast
                            if (!deviceOption.shortenedBroadcast)
                            {
                                _discoveredDeviceOptions[i].SetDeviceName(deviceOption.deviceName);
                                _discoveredDeviceOptions[i].SetDeviceID(deviceOption.deviceID);
                                _discoveredDeviceOptions[i].SetShortenedBroadcastBool(deviceOption.shortenedBroadcast);
                                TryToUpdateName(_discoveredDeviceOptions[i]);
                            }
                            else
                            {
                                Debug.LogError("Don't want to replace a full broadcast with a shortened one...");
                            }
                            add = false;
                            break;
                        }

                        if (!newRecord)
                        {
                            Debug.LogError("Already an identical instance of " + deviceOption.deviceDisplayName + "'s " + deviceOption.connectionType + " connection type referenced by this button.");
                        }
                        add = false;
                        break;
                    }
                }
            }

            if (add)
            {
                _discoveredDeviceOptions.Add(deviceOption);

                // Handlers attached here are detached when that option times out or in Cleanup.
                deviceOption.OnMatchmakingTimeout += HandleDeviceOptionMatchmakingTimeout;
                deviceOption.OnStateChanged += HandleDeviceOptionStateChanged;
            }
        }
    }

    protected void TryToUpdateName(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        // A name replaces the current one only when it is strictly longer. For example, held "TV"
        // is replaced by offered "Living TV", while a name of equal length keeps the first. Each
        // change raises OnNameChanged with the display name.
        if (_deviceName == null)
        {
            _deviceName = deviceOption.deviceName;
            _deviceDisplayName = deviceOption.deviceDisplayName;
            OnNameChanged(_deviceDisplayName);
        }
        else if (deviceOption.deviceName.Length > _deviceName.Length)
        {
            _deviceName = deviceOption.deviceName;
            _deviceDisplayName = deviceOption.deviceDisplayName;
            OnNameChanged(_deviceDisplayName);
        }
    }

    protected void HandleDeviceOptionMatchmakingTimeout(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        // Detach before removing, so the timed-out option no longer drives this device.
        deviceOption.OnMatchmakingTimeout -= HandleDeviceOptionMatchmakingTimeout;
        deviceOption.OnStateChanged -= HandleDeviceOptionStateChanged;

        _discoveredDeviceOptions.Remove(deviceOption);
        // The device as a whole times out only when no route remains; with [Cast, Airplay] held, a
        // Cast timeout only drops Cast.
        if (_discoveredDeviceOptions.Count <= 0)
        {
            DeviceMatchmakingTimout();
        }
    }

    protected void HandleDeviceOptionStateChanged(State state)
    {
        // OnWaveringStateChanged fires only when the combined flag actually changes.
        bool nowWavering = IsDeviceWavering(state);
        if (_wavering != nowWavering)
        {
            _wavering = nowWavering;
            OnWaveringStateChanged(_wavering);
        }
    }

    protected bool IsDeviceWavering(State state)
    {
        // Any state that is not an option state is logged as an error and treated as not wavering.
        if (state is SOLBEZODiscoveredDeviceOptionState)
        {
            if (state is SOLBEZODiscoveredDeviceOptionStateWavering)
            {
                // The new state is wavering, but the device counts as wavering only if every held
                // option is too; one stable option makes the result false.
                for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
                {
                    if (!(_discoveredDeviceOptions[i].GetState() is SOLBEZODiscoveredDeviceOptionStateWavering))
                    {
                        return false;
                    }
                }
                return true;
            }

            else return false;
        }
        Debug.LogError("Provided state was not of type " + typeof(SOLBEZODiscoveredDeviceOptionState) + ".");
        return false;
    }

    public string GetDeviceDisplayName()
    {
        return _deviceDisplayName;
    }

    protected void DeviceMatchmakingTimout()
    {
        OnMatchmakingTimeout(this);
        Cleanup();
    }

    protected void Cleanup()
    {
        // Detaches this object from every held option and empties the list, leaving the name and
        // flags as they were.
        for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
        {
            _discoveredDeviceOptions[i].OnMatchmakingTimeout -= HandleDeviceOptionMatchmakingTimeout;
            _discoveredDeviceOptions[i].OnStateChanged -= HandleDeviceOptionStateChanged;
        }
        _discoveredDeviceOptions.Clear();
    }

    public Action<bool> OnWaveringStateChanged = (bool a) => { };
    public Action<string> OnNameChanged = (string a) => { };
    public Action<SOLBEZODiscoveredDevice> OnMatchmakingTimeout = (SOLBEZODiscoveredDevice a) => { };
}
