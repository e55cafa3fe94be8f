/*
 * New-packs variant of the push-notification failure popup. It spawns the new-packs popup into
 * every popup field before base.Enter, so the base can register its callbacks and close handling,
 * and it reports DeltaDNA as the notification origin.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScreenFlowStatePushNotificationFailurePopup_NewPacks : ScreenFlowStatePushNotificationFailurePopup { 

    protected UIPushNotificationFailurePopup_NewPacks _pushNotificationFailurePopup_newPacks;

    public ScreenFlowStatePushNotificationFailurePopup_NewPacks (
        UnityAction fixedCallback,
        UnityAction declinedCallback,
        AnalyticsManager.NotificationPermission preRequestNotificationPermission ) : base( fixedCallback, declinedCallback, preRequestNotificationPermission ) {}

    public override void Enter() {
        _managedScreen = _managedPopup = _pushNotificationFailurePopup = _pushNotificationFailurePopup_newPacks = UIManager.Doubleton( _displayType ).SpawnScreen<UIPushNotificationFailurePopup_NewPacks>();
        base.Enter();
    }

    protected override AnalyticsManager.NotificationOrigin GetNotificationType() {
        return AnalyticsManager.NotificationOrigin.DeltaDNA;
    }
}
