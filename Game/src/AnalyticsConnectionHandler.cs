/*
 * Reports connection lifecycle events raised by the static SOLBEZO events to an AnalyticsManager.
 * Setup stores the manager and subscribes six handlers, and Exit removes the same six, so Setup
 * must run before any event fires because every handler dereferences _analyticsManager. Each Setup
 * call adds one more subscription per event, so Exit should be called once for each Setup to stop
 * duplicate reports. Success and disconnect reports also attach the current ID from
 * ConnectionIDManager.
 */
using System;

public class AnalyticsConnectionHandler
{
    protected AnalyticsManager _analyticsManager;

    public void Setup(AnalyticsManager analyticsManager) {
        _analyticsManager = analyticsManager;
        SOLBEZO.OnConnected += HandleConnectionSucceeded;
        SOLBEZO.OnUnexpectedDisconnect += HandleGameUnexpectedDisconnected;
        SOLBEZO.OnConnectionFailed += HandleConnectionFailed;
        SOLBEZO.OnConnectionRequested += HandleConnectionAttempted;
        SOLBEZO.OnManualDisconnect += HandleGameManualDisconnected;
        SOLBEZO.OnNetworkError += HandleNetworkError;
    }

    public void Exit() {
        SOLBEZO.OnConnected -= HandleConnectionSucceeded;
        SOLBEZO.OnUnexpectedDisconnect -= HandleGameUnexpectedDisconnected;
        SOLBEZO.OnConnectionFailed -= HandleConnectionFailed;
        SOLBEZO.OnConnectionRequested -= HandleConnectionAttempted;
        SOLBEZO.OnManualDisconnect -= HandleGameManualDisconnected;
        SOLBEZO.OnNetworkError -= HandleNetworkError;
    }

    /// <summary>
    /// Only the connection type and device option are passed on; the remoteAttempt flag does not
    /// reach the analytics call.
    /// </summary>
    protected void HandleConnectionAttempted(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteAttempt) {
        _analyticsManager.ConnectionAttempted(connectionType, deviceOption);
    }

    protected void HandleConnectionSucceeded(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption) {
        // The ID is read once so both the analytics report and the AppsFlyer event below carry the
        // same value.
        string connectionId = ConnectionIDManager.Singleton().GetConnectionID();
        _analyticsManager.ConnectionSucceeded(connectionType, deviceOption, SOLBEZO.GetDeviceRoleString(), connectionId);
        // The AppsFlyer event takes its connection type from deviceOption.connectionType, not from
        // the connectionType parameter passed to the analytics call above.
        AppsFlyerEventHelper.ConnectionSucceededEvent(SOLBEZO.GetDeviceRoleString(), deviceOption.connectionType.ToString(), deviceOption.productType.ToString(), connectionId);
    }

    protected void HandleConnectionFailed(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, NetworkErrorPreset networkError) {
        _analyticsManager.ConnectionFailed(connectionType, deviceOption, SOLBEZO.GetDeviceRoleString(), networkError);
    }

    protected void HandleGameUnexpectedDisconnected(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? lastDeviceRole) {
        // The role string stays empty when no last device role is known.
        string lastRole = String.Empty;
        if (lastDeviceRole.HasValue) {
            lastRole = lastDeviceRole.Value.ToString();
        }
        // The two false flags sit in the positions that HandleGameManualDisconnected fills with
        // true and requestedFromOtherDevice.
        _analyticsManager.GameDisconnected(deviceOption, lastRole, false, false, ConnectionIDManager.Singleton().GetConnectionID());
    }

    protected void HandleGameManualDisconnected(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole lastDeviceRole, bool requestedFromOtherDevice) {
        _analyticsManager.GameDisconnected(deviceOption, lastDeviceRole.ToString(), true, requestedFromOtherDevice, ConnectionIDManager.Singleton().GetConnectionID());
    }

    protected void HandleNetworkError(NetworkErrorPreset networkError) {
        _analyticsManager.NetworkError(networkError);
    }
}
