/*
 * Keeps the list of discovered physical devices, fed by every manager that has a matchmaking
 * state. The constructor subscribes to each OnDeviceOptionsAdded event and replays the options
 * already found, so earlier and later options take the same path. Each incoming option joins the
 * first device that already holds an option routing to the same device, or else starts a new
 * device. A new device raises OnDeviceAdded and is dropped again when it reports a matchmaking
 * timeout. Static members reach the latest instance through _singleton, and Cleanup undoes the
 * subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections.ObjectModel;

/// <summary>
/// Merges device options from all managers into one SOLBEZODiscoveredDevice per physical device, using
/// IsRouteToSameDevice.
/// </summary>
public class SOLBEZOMatchmakingManager
{
    // EVENTS
    public static Action<SOLBEZODiscoveredDevice> OnDeviceAdded = delegate { };
    public static Action<SOLBEZOConnectionType> ActivateAdditionalPopup = delegate { };

    // FUNCTION REFERENCES
    // None

    // CLASSES
    // None

    // ENUMS
    // None

    // GAME OBJECTS
    // None

    // COMPONENTS
    // None

    // DATA MEMBERS
    protected ReadOnlyCollection<SOLBEZOManager> _managers;
    protected List<SOLBEZODiscoveredDevice> _discoveredDevices = new List<SOLBEZODiscoveredDevice>();
    /// <summary>
    /// Set by each constructor, so the static methods act on the most recently created instance
    /// until Cleanup of that same instance clears it.
    /// </summary>
    protected static SOLBEZOMatchmakingManager _singleton;

    public SOLBEZOMatchmakingManager(ReadOnlyCollection<SOLBEZOManager> managers)
    {
        _singleton = this;

        _managers = managers;

        List<SOLBEZODiscoveredDeviceOption> deviceOptions = new List<SOLBEZODiscoveredDeviceOption>();
        for (int i = 0; i < _managers.Count; i++)
        {
            if(_managers[i].matchmakingState != null)
            {
                _managers[i].matchmakingState.OnDeviceOptionsAdded += HandleDeviceOptionsAdded;
                deviceOptions.AddRange(_managers[i].matchmakingState.discoveredDeviceOptions);
            }
        }
        
        // Replaying the gathered options through the same handler merges them, so options that
        // route to the same device collapse into one entry before any event fires.
        HandleDeviceOptionsAdded(deviceOptions);
    }

    #region PUBLIC

    public static void LogDevices()
    {
        if(_singleton != null)
        {
            for(int i = 0; i < _singleton._discoveredDevices.Count; ++i)
            {
                Debug.Log($"Device Option [{i}]: {_singleton._discoveredDevices[i].GetDeviceDisplayName()}");
            }
        }
        else
        {
            Debug.LogError($"Cannot run this while SOLBEZOMatchmakingManager is not instantiated.");
        }
    }

    public static ReadOnlyCollection<SOLBEZODiscoveredDevice> GetAllDiscoveredDevices()
    {
        // Unlike LogDevices, this does not check _singleton, so it needs a live instance. Callers
        // get a read-only view of the live list, which later additions and timeouts change.
        return _singleton._discoveredDevices.AsReadOnly();
    }

    public static SOLBEZODiscoveredDeviceOption SelectOptimalConnectionType(SOLBEZODiscoveredDevice discoveredDevice)
    {
        SOLBEZODiscoveredDeviceOption optimalOption = null;
        // Picks the non-wavering option whose connection type sits latest in the configured
        // priority list. For example, with the list [X, MultiPeer], a MultiPeer option (index 1)
        // replaces an X option (index 0). Types missing from the list get -1 and lose to any
        // listed type, and on equal priority the earlier option is kept.
        for (int i = 0; i < discoveredDevice.discoveredDeviceOptions.Count; ++i)
        {
            if (optimalOption == null)
            {
                if (!(discoveredDevice.discoveredDeviceOptions[i].GetState() is SOLBEZODiscoveredDeviceOptionStateWavering))
                {
                    optimalOption = discoveredDevice.discoveredDeviceOptions[i];
                }
            }
            else if (GetConnectionTypePriority(discoveredDevice.discoveredDeviceOptions[i].connectionType) > GetConnectionTypePriority(optimalOption.connectionType))
            {
                if (!(discoveredDevice.discoveredDeviceOptions[i].GetState() is SOLBEZODiscoveredDeviceOptionStateWavering))
                {
                    optimalOption = discoveredDevice.discoveredDeviceOptions[i];
                }
            }
        }
        // If every option is wavering, the first option is returned anyway; only a device with no
        // options yields null.
        if(optimalOption == null && discoveredDevice.discoveredDeviceOptions.Count > 0)
        {
            optimalOption = discoveredDevice.discoveredDeviceOptions[0];
        }
        return optimalOption;
    }

    public static int GetConnectionTypePriority(SOLBEZOConnectionType connectionType)
    {
        return SOLBEZOConfig.Singleton().connectionTypesOrderedByPriority.IndexOf(connectionType);
    }

    #endregion

    #region PROTECTED

    protected void HandleDeviceOptionsAdded(List<SOLBEZODiscoveredDeviceOption> deviceOptions)
    {
        for (int i = 0; i < deviceOptions.Count; ++i)
        {
            AddDeviceOption(deviceOptions[i]);
        }
    }

    protected void AddDeviceOption(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        SOLBEZODiscoveredDevice device = GetDeviceAssociatedWithOption(deviceOption);
        if (device != null)
        {
            device.AddDiscoveredDeviceOption(deviceOption);
        }
        else
        {
            SOLBEZODiscoveredDevice deviceToAdd = new SOLBEZODiscoveredDevice(deviceOption);
            deviceToAdd.OnMatchmakingTimeout += HandleDeviceMatchmakingTimeout;
            _discoveredDevices.Add(deviceToAdd);
            // The event fires only for new devices; options merged into an existing device raise
            // nothing here.
            OnDeviceAdded(deviceToAdd);
        }
    }

    protected SOLBEZODiscoveredDevice GetDeviceAssociatedWithOption(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        for (int i = 0; i < _discoveredDevices.Count; ++i)
        {
            for(int j = 0; j < _discoveredDevices[i].discoveredDeviceOptions.Count; ++j)
            {
                // Scans every option of every device and returns the first device, in list order,
                // that has any option routing to the same device.
                if (SOLBEZODiscoveredDeviceOption.IsRouteToSameDevice(deviceOption, _discoveredDevices[i].discoveredDeviceOptions[j]))
                {
                    return _discoveredDevices[i];
                }
            }
        }
        return null;
    }

    protected void HandleDeviceMatchmakingTimeout(SOLBEZODiscoveredDevice device)
    {
        // Unsubscribing before removal means this handler is not kept by a device the manager no
        // longer tracks.
        device.OnMatchmakingTimeout -= HandleDeviceMatchmakingTimeout;
        _discoveredDevices.Remove(device);
    }

    #endregion

    public void Cleanup()
    {
        for (int i = 0; i < _managers.Count; i++)
        {
            if (_managers[i].matchmakingState != null)
            {
                _managers[i].matchmakingState.OnDeviceOptionsAdded -= HandleDeviceOptionsAdded;
            }
        }
        for (int i = 0; i < _discoveredDevices.Count; ++i)
        {
            _discoveredDevices[i].OnMatchmakingTimeout -= HandleDeviceMatchmakingTimeout;
        }
        _discoveredDevices.Clear();
        // Clears the static reference only if it still points here, so cleaning up an older
        // instance does not detach a newer one.
        if(_singleton == this)
        {
            _singleton = null;
        }
    }
}
