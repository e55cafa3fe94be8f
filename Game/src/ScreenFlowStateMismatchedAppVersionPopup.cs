/*
 * Popup state for a target device whose app version does not match. It spawns the popup,
 * initializes it with the failed device option and that device's version string, and relays the
 * popup's exit event to OnExitMismatchedAppVersionAlert.
 */
using UnityEngine;

public class ScreenFlowStateMismatchedAppVersionPopup : ScreenFlowStatePopup
{
    protected UIMismatchedAppVersionPopup _mismatchedAppVersionPopup;
    protected SOLBEZODiscoveredDeviceOption _failedTargetDeviceOption;
    protected string _targetDeviceAppVersion;

    /// <summary>
    /// Starts as an empty delegate, so invoking it with no subscribers does nothing instead of
    /// throwing.
    /// </summary>
    public System.Action OnExitMismatchedAppVersionAlert = () => { };

    public ScreenFlowStateMismatchedAppVersionPopup (SOLBEZODiscoveredDeviceOption failedTargetDeviceOption,
                                                    string targetDeviceAppVersion)
    {
        _failedTargetDeviceOption = failedTargetDeviceOption;
        _targetDeviceAppVersion = targetDeviceAppVersion;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _mismatchedAppVersionPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIMismatchedAppVersionPopup>();
        _mismatchedAppVersionPopup.Init(_failedTargetDeviceOption, _targetDeviceAppVersion);

        _mismatchedAppVersionPopup.OnExitMisMatchedAppVersionPopup += HandleExitMismatchedAppVersionAlert;

        base.Enter();
    }

    public override void Exit()
    {
        _mismatchedAppVersionPopup.OnExitMisMatchedAppVersionPopup -= HandleExitMismatchedAppVersionAlert;

        base.Exit();
    }

    protected void HandleExitMismatchedAppVersionAlert ()
    {
        OnExitMismatchedAppVersionAlert();

        // Unsubscribes after the first exit so the outward event fires only once; the later
        // removal in Exit then does nothing.
        _mismatchedAppVersionPopup.OnExitMisMatchedAppVersionPopup -= HandleExitMismatchedAppVersionAlert;
    }
}
