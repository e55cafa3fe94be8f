/*
 * Connecting step for mirroring. It waits, with no configured timeout, until the Airplay helper
 * reports mirroring, then splits rendering across two displays and supplies a primary and a
 * secondary dual-display layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SOLBEZOStateConnecting_Airplay : SOLBEZOStateConnecting {

    /// <summary>
    /// Set to -1 here instead of being read from the config file.
    /// </summary>
    protected override void CacheTimeoutLengthFromConfigFile() {
        _timeoutLength = -1f;
    }

    public override void ActiveUpdate(float deltaTime) {
        base.ActiveUpdate(deltaTime);
        // Polled on every update; clearing the flag first makes success fire only once.
        if (SOLBEZOAirplayHelper.Singleton().mirroringConnected && _connectionInProgress) {
            _connectionInProgress = false;
            ConnectionSucceeded();
        }
    }

    /// <summary>
    /// A manual disconnect from either device fails the connection as a closed popup.
    /// </summary>
    public override bool ManualDisconnect(bool requestedfromOtherDevice) {
        ConnectionFailed(SOLBEZONetworkError.AirplayConnectionFailed_UserClosedPopup);
        return true;
    }

    protected override void ConnectionSucceeded() {
        var displayOne = Display.main;
        // Needs a second display; Display.displays[1] throws if mirroring reports connected
        // without one.
        var displayTwo = Display.displays[1];
        SOLBEZOAirplayHelper.Singleton().airplayCamera.enabled = true;

        MainController.Singleton().CreateSecondaryDisplay(SOLBEZOAirplayHelper.Singleton().airplayCamera, SOLBEZOProductCategory.VideoStreamReceiver);
        Camera.main.SetTargetBuffers(displayOne.colorBuffer, displayOne.depthBuffer);
        SOLBEZOAirplayHelper.Singleton().airplayCamera.SetTargetBuffers(displayTwo.colorBuffer, displayTwo.depthBuffer);
        base.ConnectionSucceeded();
    }

    protected override List<SOLBEZONetworkLayer> SpawnNetworkLayers() {
        var layers = new List<SOLBEZONetworkLayer>();
        layers.Add(UnityEngine.Object.Instantiate(SOLBEZOConfig.Singleton().dualDisplayNetworkLayerPrimaryPrefab));
        layers.Add(UnityEngine.Object.Instantiate(SOLBEZOConfig.Singleton().dualDisplayNetworkLayerSecondaryPrefab));
        return layers;
    }
}
