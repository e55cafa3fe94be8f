/// <summary>
/// Notification request popup whose close button fires the declined listeners before closing, and
/// which reports the DeltaDNA origin.
/// </summary>
public class UIPushNotificationRequestPopup_NewPacks : UIPushNotificationRequestPopup
{
    protected override void HandleCloseButtonPressed()
    {
        _onDeclined.Invoke();
        base.HandleCloseButtonPressed();
    }

    protected override AnalyticsManager.NotificationOrigin GetNotificationType()
    {
        return AnalyticsManager.NotificationOrigin.DeltaDNA;
    }
}
