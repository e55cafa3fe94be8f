/*
 * Shows a popup that asks the player to allow push notifications. Pressing accept turns off input
 * and asks PushNotificationHelper to register, and the result callback decides the outcome. If
 * notifications are now enabled, the accepted listeners run and the outro plays; otherwise the
 * accept-failed listeners run. Callers attach their listeners through RegisterButtonCallbacks, and
 * ExitScreen removes them along with the registration handler. Subclasses supply the origin that
 * is reported to analytics.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Weltafen;

public abstract class UIPushNotificationRequestPopup : UIScalingPopup
{
    [Header("References")]
    [SerializeField] protected Button _acceptButton;
    [SerializeField] protected System.Collections.Generic.List<TapBounce> _tapBounceAtStart;

    [Header("Settings")]
    [SerializeField] protected float _bouncePreDelay = 0.25f;

    protected UnityEvent _onAccepted = new UnityEvent();
    protected UnityEvent _onAcceptFailed = new UnityEvent();
    protected UnityEvent _onDeclined = new UnityEvent();

    /// <summary>
    /// Listeners build up until ExitScreen removes them all, so callbacks have to be registered
    /// again each time the popup is shown.
    /// </summary>
    public void RegisterButtonCallbacks(UnityAction acceptedCallback, UnityAction acceptFailedCallback, UnityAction declinedCallback)
    {
        _onAccepted.AddListener(acceptedCallback);
        _onAcceptFailed.AddListener(acceptFailedCallback);
        _onDeclined.AddListener(declinedCallback);
    }

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        _acceptButton.onClick.AddListener(HandleAcceptedButtonPressed);

        // The sequence acts only as a timer: after _bouncePreDelay seconds it calls
        // BounceTapBounceObjects.
        Sequence bounceSequence = DOTween.Sequence();
        bounceSequence.AppendInterval(_bouncePreDelay);
        bounceSequence.AppendCallback(BounceTapBounceObjects);
    }

    public override void ExitScreen()
    {
        // Removes the same handler that AttemptToEnablePushNotifications passed to
        // RegisterForNotifications. The helper may be absent.
        if (PushNotificationHelper.Singleton() != null)
            PushNotificationHelper.Singleton().RemoveNotificationsRegisteredListener(HandlePushNotificationRegistrationComplete);

        _onAccepted.RemoveAllListeners();
        _onAcceptFailed.RemoveAllListeners();
        _onDeclined.RemoveAllListeners();
        base.ExitScreen();
    }

    protected void HandleAcceptedButtonPressed()
    {
        // Analytics are reported only for the Primary display.
        if (_displayType == SOLBEZODisplayType.Primary)
            AnalyticsManager.Singleton().ResolvedNotificationRequestPopup(GetNotificationType(), true);

        AttemptToEnablePushNotifications();
    }

    protected void AttemptToEnablePushNotifications()
    {
        // Input is turned off before the request, so the button can't start a second registration
        // while one is pending.
        SetInteractable(false);
        PushNotificationHelper.Singleton().RegisterForNotifications(HandlePushNotificationRegistrationComplete);
    }

    protected void HandlePushNotificationRegistrationComplete(bool userHadAlreadySetThis)
    {
        // The outcome comes from reading the current enabled state. userHadAlreadySetThis only
        // controls the analytics and the posted event.
        if (PushNotificationHelper.GetPushNotificationsEnabled() == true)
        {
            if (_displayType == SOLBEZODisplayType.Primary && userHadAlreadySetThis == false)
            {
                AnalyticsManager.Singleton().ResolvedNativeNotificationDialogue(GetNotificationType(), true);
                VersusManager.Singleton.PostEvent("Allow Push Notifications", 1, null);
            }
            // Accepted listeners run before the outro starts. On failure the popup stays open.
            _onAccepted.Invoke();
            DoOutroAnimation();
        }
        else
        {
            if (_displayType == SOLBEZODisplayType.Primary && userHadAlreadySetThis == false)
                AnalyticsManager.Singleton().ResolvedNativeNotificationDialogue(GetNotificationType(), false);

            _onAcceptFailed.Invoke();
        }
    }

    protected void BounceTapBounceObjects()
    {
        // A null list and null entries are skipped.
        if (_tapBounceAtStart != null)
        {
            for (int i = 0; i < _tapBounceAtStart.Count; ++i)
            {
                if (_tapBounceAtStart[i] != null)
                    _tapBounceAtStart[i].DoBounce();
            }
        }
    }

    /// <summary>
    /// Origin value passed to every analytics call above.
    /// </summary>
    protected abstract AnalyticsManager.NotificationOrigin GetNotificationType();
}
