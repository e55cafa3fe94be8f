/*
 * Holds the text for a push-notification permission popup and a feedback line. The field
 * initializers give the values a new asset starts with, and these can then be edited on the asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NativePopupConfig", menuName = "ScriptableObject/NativePopupConfig")]
public class NativePopupConfig : ScriptableObject
{
    public string pushNotificationFeedbackText = "is enabling push notifications!";
    // Push Notifications:
    public string pushNotificationAlertTitleText = "Hear When New Categories Come Out?";
    public string pushNotificationAlertBodyText = "There's new categories released every month. Be the first to hear when they're available?";
    public string pushNotificationAlertAcceptButtonText = "Get Notified";
    public string pushNotificationAlertDeclineButtonText = "Not Now";
}
