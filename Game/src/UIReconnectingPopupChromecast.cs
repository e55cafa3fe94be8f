/*
 * Adds a device grid to the reconnecting popup: each discovered device gets a button, and a button
 * press is forwarded to OnDeviceManuallySelected. ShowDevices creates buttons for the devices
 * already known, then subscribes to new discoveries. A button that reports it is ready for
 * destruction is unsubscribed, removed from the list and played out. ExitScreen unsubscribes from
 * the manager and from every remaining button, then clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIReconnectingPopupChromecast : UIReconnectingPopup
{
    [Header("References")]
    public DiscoveredDeviceButton discoveredDeviceButtonPrefab;
    [SerializeField] protected RectTransform _discoveredDeviceGrid;

    protected List<DiscoveredDeviceButton> _discoveredDeviceButtons = new List<DiscoveredDeviceButton>();

    public override void ShowDevices()
    {
        var discoveredDevices = SOLBEZOMatchmakingManager.GetAllDiscoveredDevices();
        for (int i = 0; i < discoveredDevices.Count; i++)
        {
            AddDiscoveredDevice(discoveredDevices[i]);
        }
        
        SOLBEZOMatchmakingManager.OnDeviceAdded += AddDiscoveredDevice;
    }

    public void AddDiscoveredDevice(SOLBEZODiscoveredDevice deviceToAdd)
    {
        var discoveredDevice = Instantiate(discoveredDeviceButtonPrefab);
        // Passing false makes the button take its placement from the grid's layout instead of
        // keeping its world position.
        discoveredDevice.transform.SetParent(_discoveredDeviceGrid, false);
        discoveredDevice.name = deviceToAdd.GetDeviceDisplayName();
        discoveredDevice.OnReadyForDestruction += HandleDestroyDeviceButton;
        discoveredDevice.OnButtonPressed += HandleDeviceButtonPressed;
        discoveredDevice.Init(deviceToAdd);
        _discoveredDeviceButtons.Add(discoveredDevice);
    }

    protected void HandleDeviceButtonPressed(SOLBEZODiscoveredDevice device)
    {
        OnDeviceManuallySelected(device);
    }

    protected void HandleDestroyDeviceButton(DiscoveredDeviceButton button)
    {
        button.OnReadyForDestruction -= HandleDestroyDeviceButton;
        button.OnButtonPressed -= HandleDeviceButtonPressed;
        // The button leaves the list before its outro, so ExitScreen no longer touches it.
        _discoveredDeviceButtons.Remove(button);
        button.OutroButton();
    }

    public override void ExitScreen()
    {
        SOLBEZOMatchmakingManager.OnDeviceAdded -= AddDiscoveredDevice;
        for (int i = 0; i < _discoveredDeviceButtons.Count; i++)
        {
            _discoveredDeviceButtons[i].OnReadyForDestruction -= HandleDestroyDeviceButton;
            _discoveredDeviceButtons[i].OnButtonPressed -= HandleDeviceButtonPressed;
        }
        // This only drops the references; the button objects are not destroyed here.
        _discoveredDeviceButtons.Clear();
        
        base.ExitScreen();
    }
}
