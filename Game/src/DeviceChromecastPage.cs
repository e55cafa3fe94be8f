/*
 * Shows one button for each discovered cast device in a grid that keeps a help button last, and
 * routes each press either to the enclosing connection screen or straight into a connection
 * attempt. Init runs the base code-entry handling, then lists the devices already known and
 * subscribes for later ones; OnDestroy removes that subscription. Buttons report their own
 * removal, and the page then unhooks them, drops them from its list and plays their outro. It also
 * tracks whether any non-Airplay device is still listed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeviceChromecastPage : ConnectionPage
{
    [Header("References")]
    [SerializeField]
    protected RectTransform _dontSeeMyChromecastButton = null;
    [SerializeField]
    protected DiscoveredDeviceButton _discoveredDeviceButtonPrefab = null;
    [SerializeField]
    protected RectTransform _discoveredDeviceGrid = null;

    protected List<DiscoveredDeviceButton> _discoveredDeviceButtons = new List<DiscoveredDeviceButton>();
    /// <summary>
    /// True while at least one listed button is for a non-Airplay device; set on add and cleared by
    /// the removal rescan.
    /// </summary>
    protected bool _hasNonAirplayDeviceOptions = false;

    /// <summary>
    /// Starts as an empty delegate so invoking it never hits null, even before SetupButtons adds
    /// the forwarding handler.
    /// </summary>
    public Action<SOLBEZODiscoveredDevice> OnDeviceSelected = delegate { };

    public override void Init()
    {
        base.Init();

        SetupButtons();
    }

    /// <summary>
    /// Adds devices already found, then subscribes for new ones, so none are missed; OnDestroy
    /// unsubscribes.
    /// </summary>
    protected void SetupButtons()
    {
        var currentDiscoveredList = SOLBEZOMatchmakingManager.GetAllDiscoveredDevices();
        for (int i = 0; i < currentDiscoveredList.Count; i++)
        {
            AddDiscoveredDevice(currentDiscoveredList[i]);
        }

        SOLBEZOMatchmakingManager.OnDeviceAdded += AddDiscoveredDevice;

        // The picks and the help button go to the connection screen that holds this page.
        UIConnectionScreen connectionScreen = GetComponentInParent<UIConnectionScreen>();
        OnDeviceSelected += device => connectionScreen.OnDeviceSelected(device);
        _dontSeeMyChromecastButton.GetComponent<Button>().onClick.AddListener(() => connectionScreen.OnHelpRequested());
    }

    protected void AddDiscoveredDevice(SOLBEZODiscoveredDevice deviceToAdd)
    {
        DiscoveredDeviceButton newButton = GameObject.Instantiate(_discoveredDeviceButtonPrefab);
        newButton.transform.SetParent(_discoveredDeviceGrid, false);
        // Takes the "don't see my Chromecast" button's index, pushing that button down so it stays
        // after the device buttons.
        newButton.transform.SetSiblingIndex(_dontSeeMyChromecastButton.GetSiblingIndex());
        newButton.name = deviceToAdd.GetDeviceDisplayName();

        newButton.OnReadyForDestruction += HandleDestroyDeviceButton;
        newButton.OnButtonPressed += HandleDeviceButtonPressed;

        newButton.Init(deviceToAdd);

        if (!_hasNonAirplayDeviceOptions && deviceToAdd.productType != SOLBEZOProductType.Airplay)
        {
            _hasNonAirplayDeviceOptions = true;
        }

        _discoveredDeviceButtons.Add(newButton);
    }

    protected void HandleDestroyDeviceButton(DiscoveredDeviceButton button)
    {
        button.OnReadyForDestruction -= HandleDestroyDeviceButton;
        button.OnButtonPressed -= HandleDeviceButtonPressed;

        // Removed from the list before the rescan below, so the leaving button is not counted as a
        // remaining option.
        _discoveredDeviceButtons.Remove(button);

        button.OutroButton();

        // Rescans remaining buttons only when a non-Airplay button leaves, clearing the flag once
        // none are left.
        if (button.GetProductType() != SOLBEZOProductType.Airplay && _hasNonAirplayDeviceOptions)
        {
            bool hasNonAirplayOptions = false;
            for (int i = 0; i < _discoveredDeviceButtons.Count; i++)
            {
                if (_discoveredDeviceButtons[i].GetProductType() != SOLBEZOProductType.Airplay)
                {
                    hasNonAirplayOptions = true;
                    break;
                }
            }

            if (!hasNonAirplayOptions)
            {
                _hasNonAirplayDeviceOptions = false;
            }
        }
    }

    protected void HandleDeviceButtonPressed(SOLBEZODiscoveredDevice device)
    {
        // Airplay picks go up to the connection screen through OnDeviceSelected; other devices are
        // connected here, using the connection type the matchmaking manager selects.
        if (device.productType == SOLBEZOProductType.Airplay)
        {
            OnDeviceSelected(device);
        }
        else
        {
            SOLBEZO.ConnectTo(SOLBEZOMatchmakingManager.SelectOptimalConnectionType(device), true, false);
        }
    }

    private void OnDestroy()
    {
        // Without this, the static event would keep calling AddDiscoveredDevice on a destroyed
        // page.
        SOLBEZOMatchmakingManager.OnDeviceAdded -= AddDiscoveredDevice;
    }
}
