/*
 * Abstract popup state shown when a push-notification permission request fails. Subclasses spawn
 * the popup into _pushNotificationFailurePopup before calling base.Enter, which registers the fix
 * and decline handlers on it. Each handler reports the outcome to analytics on the primary display
 * only, then fires the matching callback given at construction. Exit clears both callback lists.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ScreenFlowStatePushNotificationFailurePopup : ScreenFlowStatePopup {

    protected UIPushNotificationFailurePopup _pushNotificationFailurePopup;

    protected UnityEvent _onFixed = new UnityEvent();
    protected UnityEvent _onDeclined = new UnityEvent();
    /// <summary>
    /// Permission state from before the request, passed to both the open and resolve analytics
    /// calls.
    /// </summary>
    protected AnalyticsManager.NotificationPermission _preRequestNotificationPermission;

    public ScreenFlowStatePushNotificationFailurePopup (
        UnityAction fixedCallback,
        UnityAction declinedCallback,
        AnalyticsManager.NotificationPermission preRequestNotificationPermission
    ) {
        _onFixed.AddListener( fixedCallback );
        _onDeclined.AddListener( declinedCallback );
        _preRequestNotificationPermission = preRequestNotificationPermission;
    }


    public override void Enter() {
        _pushNotificationFailurePopup.RegisterCallbacks( HandleFixed, HandleDeclined );
        base.Enter();
        if ( _displayType == SOLBEZODisplayType.Primary ) {
            AnalyticsManager.Singleton().OpenedNotificationFailurePopup( GetNotificationType(), _preRequestNotificationPermission );
        }
    }

    protected void HandleFixed() {
        if ( _displayType == SOLBEZODisplayType.Primary ) {
            AnalyticsManager.Singleton().ResolvedNotificationFailurePopup(
                GetNotificationType(),
                _preRequestNotificationPermission,
                true
                );
        }

        // Analytics is sent before the callbacks run, with true marking a fix and false a decline.
        _onFixed.Invoke();
    }

    protected void HandleDeclined() {
        if ( _displayType == SOLBEZODisplayType.Primary ) {
            AnalyticsManager.Singleton().ResolvedNotificationFailurePopup(
                GetNotificationType(),
                _preRequestNotificationPermission,
                false
                );
        }

        _onDeclined.Invoke();
    }

    /// <summary>
    /// Subclasses name the origin reported with each analytics event.
    /// </summary>
    protected abstract AnalyticsManager.NotificationOrigin GetNotificationType();

    public override void Exit() {
        base.Exit();
        // Cleared after base.Exit, so the construction-time callbacks cannot fire once this state
        // has left.
        _onFixed.RemoveAllListeners();
        _onDeclined.RemoveAllListeners();
    }
}
