/*
 * Abstract popup state that asks for push-notification permission. Subclasses set
 * _pushNotificationRequestPopup before base.Enter, which registers the accept, accept-failed and
 * decline handlers. Accepting fires the accept callback. Declining reports to analytics on the
 * primary display, then fires the decline callback. Subclasses decide how accept failures are
 * handled.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ScreenFlowStatePushNotificationRequestPopup : ScreenFlowStatePopup {

    protected UIPushNotificationRequestPopup _pushNotificationRequestPopup;

    protected UnityEvent _onAccepted = new UnityEvent();
    protected UnityEvent _onDeclined = new UnityEvent();
    protected AnalyticsManager.NotificationPermission _preRequestNotificationPermission;

    public ScreenFlowStatePushNotificationRequestPopup( UnityAction acceptedCallback, UnityAction declinedCallback ) {
        _onAccepted.AddListener( acceptedCallback );
        _onDeclined.AddListener( declinedCallback );
    }

    public override void Enter() {
        _pushNotificationRequestPopup.RegisterButtonCallbacks( HandleAccepted, HandleAcceptFailed, HandleDeclined );
        // Captured on each Enter, before any request is made, so a later failure popup can report
        // the state that existed beforehand.
        _preRequestNotificationPermission = PushNotificationHelper.GetNotificationPermissionState();
        base.Enter();
        if ( _displayType == SOLBEZODisplayType.Primary ) {
            AnalyticsManager.Singleton().OpenedNotificationRequestPopup( GetNotificationType(), _preRequestNotificationPermission );
        }
    }

    protected void HandleAccepted() {
        _onAccepted.Invoke();
    }

    protected abstract void HandleAcceptFailed();

    protected abstract void HandleFailureFixed();

    protected abstract void HandleFailure();

    protected void HandleDeclined() {
        if ( _displayType == SOLBEZODisplayType.Primary ) {
            AnalyticsManager.Singleton().ResolvedNotificationRequestPopup( GetNotificationType(), false );
        }
        _onDeclined.Invoke();
    }

    protected abstract AnalyticsManager.NotificationOrigin GetNotificationType();

    public override void Exit() {
        base.Exit();
        // Cleared after base.Exit, so the construction-time callbacks are dropped when the state
        // leaves.
        _onAccepted.RemoveAllListeners();
        _onDeclined.RemoveAllListeners();
    }
}
