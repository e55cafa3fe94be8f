/*
 * Watches for the loss of one second-screen connection, picking its event sources by the
 * connection type given to the constructor, which subscribes at once. Cast session end, Airplay
 * screen or wifi loss, a MultiPeer peer leaving and PUN room or server events all funnel into
 * HandleDisconnect. HandleDisconnect detaches every handler and then raises OnDisconnected.
 * Cleanup detaches without raising anything, so an owner can drop the detector before any
 * disconnect has happened.
 */
using System;
using UnityEngine;
using Photon.Pun;
using Google.Cast.RemoteDisplay;
using Photon.Realtime;

public class SOLBEZODisconnectionDetector
{
    /// <summary>
    /// Set by SubscribeToEvents even for a connection type with no matching branch, and cleared by
    /// UnsubcribeFromEvents. Both methods log an error instead of acting a second time.
    /// </summary>
    protected bool _subscribedToEvents;

    protected SOLBEZOConnectionType _connectionType;
    /// <summary>
    /// Kept so the listener is removed from the same manager instance it was added to; it is
    /// cleared on unsubscribe.
    /// </summary>
    protected CastRemoteDisplayManager _castDisplayManager;

    public SOLBEZODisconnectionDetector(SOLBEZOConnectionType connectionType)
    {
        _connectionType = connectionType;
        SubscribeToEvents();
    }

    public void Cleanup()
    {
        // This guard means calling Cleanup after a disconnect, which has already unsubscribed,
        // does not reach the error log.
        if (_subscribedToEvents)
        {
            UnsubcribeFromEvents();
        }
    }

    protected void SubscribeToEvents()
    {
        if (!_subscribedToEvents)
        {
            if (_connectionType == SOLBEZOConnectionType.Cast)
            {
                _castDisplayManager = CastRemoteDisplayManager.GetInstance();
                _castDisplayManager.RemoteDisplaySessionEndEvent.AddListener(HandleChromecastDisconnect);
            }
            else if (_connectionType == SOLBEZOConnectionType.Airplay)
            {
                SOLBEZOAirplayHelper.OnSecondScreenDisconnected += HandleDisconnect;
                SOLBEZOWifiHelper.OnWifiConnectedChanged += HandleWifiConnectionChanged;
            }
            else if (_connectionType == SOLBEZOConnectionType.MultiPeer)
            {
                SOLBEZOMultiPeerManager.Singleton().OnPeerDisconnectedEvent += HandleMultiPeerDeviceDisconnected;
            }
            else if (_connectionType == SOLBEZOConnectionType.PUN)
            {
                GCNPUNManager.Singleton().onPlayerLeftRoom += HandlePlayerLeftRoom;
                GCNPUNManager.Singleton().onDisconnectedFromGameServer += HandlePhotonDisconnected;
            }

            _subscribedToEvents = true;
        }
        else
        {
            Debug.LogError("Tried to subscribe to disconnect events when already subscribed to them!");
        }
    }

    protected void UnsubcribeFromEvents()
    {
        if (_subscribedToEvents)
        {
            if (_connectionType == SOLBEZOConnectionType.Cast)
            {
                _castDisplayManager.RemoteDisplaySessionEndEvent.RemoveListener(HandleChromecastDisconnect);
                _castDisplayManager = null;
            }
            else if (_connectionType == SOLBEZOConnectionType.Airplay)
            {
                SOLBEZOAirplayHelper.OnSecondScreenDisconnected -= HandleDisconnect;
                SOLBEZOWifiHelper.OnWifiConnectedChanged -= HandleWifiConnectionChanged;
            }
            else if (_connectionType == SOLBEZOConnectionType.MultiPeer)
            {
                SOLBEZOMultiPeerManager.Singleton().OnPeerDisconnectedEvent -= HandleMultiPeerDeviceDisconnected;
            }
            else if (_connectionType == SOLBEZOConnectionType.PUN)
            {
                GCNPUNManager.Singleton().onPlayerLeftRoom -= HandlePlayerLeftRoom;
                GCNPUNManager.Singleton().onDisconnectedFromGameServer -= HandlePhotonDisconnected;
            }

            _subscribedToEvents = false;
        }
        else
        {
            Debug.LogError("Tried to UNSUBSCRIBE from disconnect events when not subscribed to them!!");
        }
    }

    protected void HandleChromecastDisconnect(CastRemoteDisplayManager manager)
    {
        HandleDisconnect();
    }

    protected void HandleMultiPeerDeviceDisconnected(string peerId)
    {
        // Only the peer behind the currently connected device option counts. Other peers leaving
        // are ignored, and so is any peer while no option is connected.
        if (SOLBEZO.GetConnectedDeviceOption() != null && peerId == SOLBEZO.GetConnectedDeviceOption().deviceID)
        {
            HandleDisconnect();
        }
    }

    protected void HandleWifiConnectionChanged(bool wifiConnected)
    {
        // Wifi coming back is ignored; only losing it ends the Airplay session.
        if (!wifiConnected)
        {
            HandleDisconnect();
        }
    }

    protected void HandlePlayerLeftRoom(Player otherPlayer)
    {
        HandleDisconnect();
    }

    protected void HandlePhotonDisconnected(DisconnectCause dcCause)
    {
        HandleDisconnect();
    }

    protected void HandleDisconnect()
    {
        // Unsubscribing first stops further events from re-entering this path, and a listener that
        // calls Cleanup finds the flag already cleared.
        UnsubcribeFromEvents();
        OnDisconnected.Invoke();
    }

    /// <summary>
    /// Starts as an empty delegate, so Invoke works with no listener attached.
    /// </summary>
    public Action OnDisconnected = () => { };
}
