/// <summary>
/// Push-notification failure popup for new packs, with no added behavior.
/// </summary>
public class UIPushNotificationFailurePopup_NewPacks : UIPushNotificationFailurePopup
{
}
