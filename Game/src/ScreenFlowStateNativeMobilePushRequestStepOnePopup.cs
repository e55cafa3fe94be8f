/*
 * Pre-permission prompt for push notifications, built on the native alert popup with text from the
 * native popup config and the decline button listed before accept. On Enter it records the current
 * permission state and logs that the prompt opened. A button press is classified by matching the
 * accept label, reported to analytics, and then forwarded through the base handler. Accepting
 * pushes a failure popup if notifications were declined earlier; otherwise it starts registration
 * and closes the popup. Declining only closes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScreenFlowStateNativeMobilePushRequestStepOnePopup : ScreenFlowStateNativeMobileAlertPopup
{
    protected AnalyticsManager.NotificationPermission _preRequestNotificationPermission;
    protected AnalyticsManager.NotificationOrigin _notificationOriginType;

    public System.Action OnAcceptPressed = () => { };
    public System.Action OnDeclinePressed = () => { };
    
    

    /// <summary>
    /// The final base argument false turns off closeWhenNativeAlertFinished; the handlers here
    /// close the popup themselves through OnPopupClosed.
    /// </summary>
    public ScreenFlowStateNativeMobilePushRequestStepOnePopup(
        bool showNativePopupFeedbackOnOtherScreen, AnalyticsManager.NotificationOrigin notificationOrigin) :
        base (MainController.Singleton().nativePopupConfig.pushNotificationAlertTitleText,
            MainController.Singleton().nativePopupConfig.pushNotificationAlertBodyText,
                new string[] { MainController.Singleton().nativePopupConfig.pushNotificationAlertDeclineButtonText,
                    MainController.Singleton()
                    .nativePopupConfig.pushNotificationAlertAcceptButtonText },
                    showNativePopupFeedbackOnOtherScreen,
                    MainController.Singleton().nativePopupConfig.pushNotificationFeedbackText, false)
    {
        _notificationOriginType = notificationOrigin;   
    }
    
    public override void Enter()
    {
        // Captured before the prompt is shown, so analytics and the failure popup get the
        // permission state from before the user answered.
        _preRequestNotificationPermission = PushNotificationHelper.GetNotificationPermissionState();

        //SEND NTP REQUEST POPUP SHOWN
        AnalyticsManager.Singleton().OpenedNotificationRequestPopup(_notificationOriginType,
            _preRequestNotificationPermission);

        base.Enter();
    }

    protected override void HandleAlertButtonPressed (string button)
    {
        // Any label other than the accept text, including an empty one, is treated as a decline.
        if (button == MainController.Singleton().nativePopupConfig.pushNotificationAlertAcceptButtonText)
            HandleAccepted();
        else
            HandleDeclined();

        base.HandleAlertButtonPressed(button);
    }

    protected void HandleAccepted()
    {
        OnAcceptPressed();

        //SEND NTP RESULT -- TRUE
        AnalyticsManager.Singleton().ResolvedNotificationRequestPopup(_notificationOriginType, true);
        
        if (PushNotificationHelper.GetPushNotificationsDeclined())
        {
            // If notifications were declined earlier, the failure popup is pushed on top, and this
            // popup stays open until one of the two callbacks closes it.
            ScreenFlowStatePushNotificationFailurePopup_NewPacks
                failurePopupState = new ScreenFlowStatePushNotificationFailurePopup_NewPacks(
                    FixedPushNotificationSettings, FailedToFixPushNotificationSettings,
                        _preRequestNotificationPermission);

            screenFlowStateMachine.PushState(failurePopupState);
        }
        else
        {
            // Registration starts before the popup closes; its result arrives later in
            // HandlePushNotificationRegistrationComplete.
            AttemptToEnablePushNotifications();

            _managedPopup.OnPopupClosed();
        }
    }

    protected void HandleDeclined ()
    {
        OnDeclinePressed();

        //SEND NTP RESULT -- FALSE
        AnalyticsManager.Singleton().ResolvedNotificationRequestPopup(_notificationOriginType, false);
        _managedPopup.OnPopupClosed();
    }

    protected void FixedPushNotificationSettings()
    {
        _managedPopup.OnPopupClosed();
    }

    protected void FailedToFixPushNotificationSettings()
    {
        _managedPopup.OnPopupClosed();
    }

    protected void AttemptToEnablePushNotifications()
    {
        //Register for notifications after the alert has closed.
        PushNotificationHelper.Singleton().RegisterForNotifications(HandlePushNotificationRegistrationComplete);
    }

    protected void HandlePushNotificationRegistrationComplete(bool userHadAlreadySetThis)
    {
        if (PushNotificationHelper.GetPushNotificationsEnabled()) //true as long as the user has accepted it at least once
        {
            // Only the primary display logs the native dialogue result, and only when the user had
            // not already set it before this request.
            if (_displayType == SOLBEZODisplayType.Primary && !userHadAlreadySetThis)
                AnalyticsManager.Singleton().ResolvedNativeNotificationDialogue(_notificationOriginType, true);
        }
        else //if the user did not allow it properly
        {
            if (_displayType == SOLBEZODisplayType.Primary && !userHadAlreadySetThis)
                AnalyticsManager.Singleton().ResolvedNativeNotificationDialogue(_notificationOriginType,
                                                        false);
        }
    }
}
