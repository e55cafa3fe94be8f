/*
 * New-packs version of the push-notification request popup, reporting DeltaDNA as its origin. When
 * accepting fails, it pushes a failure popup whose fix and decline outcomes feed back into this
 * state.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScreenFlowStatePushNotificationRequestPopup_NewPacks : ScreenFlowStatePushNotificationRequestPopup {
    protected UIPushNotificationRequestPopup_NewPacks _pushNotificationRequestPopup_newPacks;

    public ScreenFlowStatePushNotificationRequestPopup_NewPacks( UnityAction acceptedCallback, UnityAction declinedCallback ) : base ( acceptedCallback, declinedCallback ) { }

    public override void Enter() {

        _managedScreen = _managedPopup = _pushNotificationRequestPopup = _pushNotificationRequestPopup_newPacks = UIManager.Doubleton( _displayType ).SpawnScreen<UIPushNotificationRequestPopup_NewPacks>();
        base.Enter();
    }

    protected override void HandleAcceptFailed() {
        // The failure popup receives this state's own handlers and the permission state captured
        // in Enter, so its outcome resolves this request.
        ScreenFlowStatePushNotificationFailurePopup_NewPacks pushNotificationFailurePopup = new ScreenFlowStatePushNotificationFailurePopup_NewPacks(
            HandleFailureFixed,
            HandleFailure,
            _preRequestNotificationPermission);

        screenFlowStateMachine.PushState( pushNotificationFailurePopup );
    }

    protected override void HandleFailureFixed() {
        // A fixed failure counts as accepted: the accept callbacks run, then this request state is
        // removed, just as HandleFailure does after the decline callbacks.
        _onAccepted.Invoke();
        screenFlowStateMachine.RemoveState( this );
    }

    protected override void HandleFailure() {
        _onDeclined.Invoke();
        screenFlowStateMachine.RemoveState( this );
    }

    protected override AnalyticsManager.NotificationOrigin GetNotificationType() {
        return AnalyticsManager.NotificationOrigin.DeltaDNA;
    }
}
