/*
 * Popup state shown while there is no internet access. It closes itself as soon as the
 * reachability reported by the accessibility timer is anything other than NotReachable.
 */
using UnityEngine;

public class ScreenFlowStateNoInternet : ScreenFlowStatePopup
{
    private UINoInternetPopup _noInternetPopup;

    public ScreenFlowStateNoInternet ()
    {

    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _noInternetPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UINoInternetPopup>();
        // Checks the last known state right away, so if the connection has already returned, the
        // popup closes during Enter instead of waiting for a NetworkChanged event.
        HandleNetworkChanged (MainController.Singleton().internetAccessibilityTimer
                                .GetLastReachabilityState());

        MainController.Singleton().internetAccessibilityTimer.NetworkChanged += HandleNetworkChanged;
        base.Enter();
    }

    public override void Exit()
    {
        MainController.Singleton().internetAccessibilityTimer.NetworkChanged -= HandleNetworkChanged;
        base.Exit();
    }

    protected void HandleNetworkChanged (UnityEngine.NetworkReachability reachability)
    {
        if (reachability != UnityEngine.NetworkReachability.NotReachable)
            HandlePopupClosed();
    }
}
