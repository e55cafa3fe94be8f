/*
 * Input-device version of the pack-select push-notification slideout: it adds open and close
 * buttons, an opt-in button that launches the native push request popup, and a looping bounce of
 * the opt-in button while the slideout is open. Each snap or animate override runs the base
 * transition, adjusts the open button and the bounce where needed, and reports the new state to
 * the guesser through the network layer. SetState also writes the state out through the global
 * data manager. Init wires the buttons and the push-enabled event; Deinit drops the popup
 * references, the opt-in listeners and that event. On Android the slideout always starts disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PackSelectPushNotificationSlideout_Typer : PackSelectPushNotificationSlideout
{
    //Visuals
    [Header("Typer References")]
    [SerializeField] protected Button _closeButton = null;
    [SerializeField] protected Button _openButton = null;
    [SerializeField] protected Button _pushNotificationOptInButton = null;
    [SerializeField] protected Image _pushNotificationOptInBellIcon = null;

    /// <summary>
    /// The live looping bounce; null when none is running.
    /// </summary>
    protected Sequence _buttonBounceSequence = null;
    /// <summary>
    /// The popup pushed by the opt-in button, kept so its accept and decline handlers can be
    /// detached again.
    /// </summary>
    protected ScreenFlowStateNativeMobilePushRequestStepOnePopup _nativeMobileAlertPopup = null;

    //Animation
    [Header("Typer Open Animation")]
    [SerializeField] protected DOTweenValues _buttonHideAnimValues = new DOTweenValues(0.5f, Ease.InCubic);

    [Header("Typer Close Animation")]
    [SerializeField] protected DOTweenValues _buttonShowAnimValues = new DOTweenValues(0.5f, Ease.InCubic);
    /// <summary>
    /// Seconds into the close animation before the open button starts scaling back in.
    /// </summary>
    [SerializeField] protected float _buttonShowPreDelay = 0.5f;

    [Header("Button Bounce Animation")]
    [SerializeField] protected float _buttonBounceRepeatDelay = 0.5f;
    [SerializeField] protected float _buttonBounceDuration = 0.5f;
    [SerializeField] protected float _buttonBounceStrength = 0.25f;
    [SerializeField] protected int _buttonBounceVibrato = 10;
    [SerializeField] protected float _buttonBounceRandomness = 45f;
    [SerializeField] protected bool _buttonBounceFadeOut = true;

    [SerializeField] protected float _buttonIconRotateDuration = 0.5f;
    [SerializeField] protected Vector3 _buttonIconRotateStrength = new Vector3(0, 0, 5f);
    [SerializeField] protected int _buttonIconRotateVibrato = 10;
    [SerializeField] protected float _buttonIconRotateRandomness = 45f;
    [SerializeField] protected bool _buttonIconRotateFadeOut = true;


    /// <summary>
    /// Declared as Vector2, so it holds (1, 0) and becomes (1, 0, 0) when applied as a scale; the
    /// zero Y collapses the button.
    /// </summary>
    private static Vector2 BUTTON_HIDDEN_SCALE = new Vector3(1, 0, 1);

    /// <summary>
    /// Selects which device's saved and intended slideout states the helper lookups use.
    /// </summary>
    protected override SOLBEZODeviceRole GetDeviceRole()
    {
        return SOLBEZODeviceRole.Input;
    }

    //*** Native IOS Push Notifications ***
    //Determining Intiialization State
    protected override State DetermineInitializationState(out bool shouldForceOpenAnimation)
    {
        //It's no longer possible to prompt users to opt into push notifications by swiping on the slideout,
        //so we need to disable it if it's on Android
        if (SOLBEZO.IsAndroid(SOLBEZO.productCategory))
        {
            shouldForceOpenAnimation = false;
            return State.Disabled;
        }

        State savedState = PackSelectPushNotificationSlideoutHelper.GetLastSavedState(GetDeviceRole());
        State intendedState = PackSelectPushNotificationSlideoutHelper.GetCurrentIntendedState(GetDeviceRole());

        bool forcedOpen = false;
        // Missing global data counts as not forced open.
        if (GlobalDataManager.Singleton().globalData != null)
            forcedOpen = GlobalDataManager.Singleton().globalData.packSelectPushNotificationSlideoutForcedOpen;

        // Example: saved Closed, intended Open, not yet forced open, so it returns Closed with
        // shouldForceOpenAnimation true and the slideout starts closed with an open animation
        // requested. Any other combination starts directly in the intended state.
        if (savedState == State.Closed && intendedState == State.Open && !forcedOpen)
        {
            shouldForceOpenAnimation = true;
            return savedState;
        }
        else
        {
            shouldForceOpenAnimation = false;
            return intendedState;
        }
    }

    //Init
    public override void Init(SOLBEZODisplayType displayType)
    {
        base.Init(displayType);

        //Add button listeners
        _closeButton.onClick.AddListener(HandleCloseButtonPressed);
        _openButton.onClick.AddListener(HandleOpenButtonPressed);
        _pushNotificationOptInButton.onClick.AddListener(HandleNativePushSignupButtonPressed);

        // Reacts to push permission changes made elsewhere; Deinit removes this listener.
        PushNotificationHelper.Singleton().OnPushNotificationsEnabledChanged.AddListener(HandlePushNotificationsEnabledChanged);
    }

    //Deinit
    public override void Deinit()
    {
        base.Deinit();

        //Remove note popup references
        ClearReferencesToNativePushNotificationSignupPopup();
        // Only the opt-in button's listeners are cleared here; the close and open buttons keep
        // theirs.
        _pushNotificationOptInButton.onClick.RemoveAllListeners();

        PushNotificationHelper.Singleton().OnPushNotificationsEnabledChanged.RemoveListener(HandlePushNotificationsEnabledChanged);
    }

    //Button Handlers
    protected void HandleCloseButtonPressed()
    {
        AnimateToClosed();

        //Notify analytics of slideout closure
        AnalyticsManager.Singleton().ClosedPackSelectPushNotificationSlideout();
    }
    protected void HandleOpenButtonPressed()
    {
        AnimateToOpen();

        //Notify analytics of slideout opened
        AnalyticsManager.Singleton().OpenedPackSelectPushNotificationSlideout(false);
    }

    //Settings Menu Hook
    protected void HandleNativePushSignupButtonPressed()
    {
        _nativeMobileAlertPopup = new ScreenFlowStateNativeMobilePushRequestStepOnePopup(true, AnalyticsManager.NotificationOrigin.PackSelectScreen_UserTappedButton);
        // Accept and decline both detach these handlers through
        // ClearReferencesToNativePushNotificationSignupPopup; accepting also animates the slideout
        // to Disabled.
        _nativeMobileAlertPopup.OnAcceptPressed += HandleAcceptedPushNotifications;
        _nativeMobileAlertPopup.OnDeclinePressed += HandleDeclinedPushNotifications;
        ScreenFlowStateMachine.Doubleton(_displayType).PushState(_nativeMobileAlertPopup);
    }
    protected void HandleAcceptedPushNotifications()
    {
        ClearReferencesToNativePushNotificationSignupPopup();
        AnimateToDisabled();
    }
    protected void HandleDeclinedPushNotifications()
    {
        ClearReferencesToNativePushNotificationSignupPopup();
    }
    protected void ClearReferencesToNativePushNotificationSignupPopup()
    {
        // Does nothing when no popup is pending.
        if (_nativeMobileAlertPopup != null)
        {
            _nativeMobileAlertPopup.OnAcceptPressed -= HandleAcceptedPushNotifications;
            _nativeMobileAlertPopup.OnDeclinePressed -= HandleDeclinedPushNotifications;
            _nativeMobileAlertPopup = null;
        }
    }

    //Snap Overrides
    public override void SnapToOpen()
    {
        base.SnapToOpen();

        // Already open, so the open button is collapsed and hidden and the opt-in button starts
        // bouncing.
        _openButton.transform.localScale = BUTTON_HIDDEN_SCALE;
        _openButton.gameObject.SetActive(false);

        StartButtonBounceSequence();

        //Network call
        SendStateToGuesser(State.Open, false);
    }
    public override void SnapToClosed()
    {
        base.SnapToClosed();

        // Closed shows the open button at full size and stops the bounce.
        _openButton.transform.localScale = Vector3.one;
        _openButton.gameObject.SetActive(true);

        KillButtonBounceSequence();

        //Network call
        SendStateToGuesser(State.Closed, false);
    }

    public override void SnapToDisabled()
    {
        base.SnapToDisabled();

        _openButton.transform.localScale = BUTTON_HIDDEN_SCALE;
        _openButton.gameObject.SetActive(false);

        KillButtonBounceSequence();

        //Network call
        SendStateToGuesser(State.Disabled, false);
    }

    protected override void SetDisabledAndClosedSharedSnapValues()
    {
        base.SetDisabledAndClosedSharedSnapValues();
    }

    //Animation Overrides
    public override void AnimateToOpen()
    {
        base.AnimateToOpen();

        // Inserted at time 0 into the base's _animation sequence, so the open button scales out
        // alongside the base open tween.
        _animation.Insert(0, _openButton.transform.DOScale(BUTTON_HIDDEN_SCALE, _buttonHideAnimValues));

        //Network call
        SendStateToGuesser(State.Open, true);
    }
    public override void AnimateToClosed()
    {
        base.AnimateToClosed();

        // Activated before the tween so the scale-in is visible; with the default 0.5 s pre-delay,
        // the button starts growing half a second into the close sequence.
        _openButton.gameObject.SetActive(true);
        _animation.Insert(_buttonShowPreDelay, _openButton.transform.DOScale(Vector3.one, _buttonShowAnimValues));

        KillButtonBounceSequence();

        //Network call
        SendStateToGuesser(State.Closed, true);
    }

    public override void AnimateToDisabled()
    {
        base.AnimateToDisabled();

        // Disabled leaves the open button as it is and only stops the bounce.
        KillButtonBounceSequence();

        //Network call
        SendStateToGuesser(State.Disabled, true);
    }

    // Unconnected (the store's pack select) there is no guesser to tell.
    protected void SendStateToGuesser(State state, bool animated)
    {
        SOLBEZONetworkLayer networkLayer = SOLBEZONetworkLayer.Doubleton(_displayType);
        if (networkLayer != null)
        {
            // The animated flag tells the guesser whether to animate or snap to the same state.
            networkLayer.SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(state, animated);
        }
    }

    protected override void HandleOpenAnimationFinished()
    {
        base.HandleOpenAnimationFinished();

        // After an animated open, the button is hidden and the bounce starts only once the open
        // animation has finished.
        _openButton.gameObject.SetActive(false);
        StartButtonBounceSequence();
    }

    //Button Bounce Animation
    protected void StartButtonBounceSequence()
    {
        // Killing first keeps a single looping sequence and resets the transforms before the new
        // shake.
        KillButtonBounceSequence();

        _buttonBounceSequence = DOTween.Sequence();
        _buttonBounceSequence.Append(_pushNotificationOptInButton.transform.DOShakeScale(_buttonBounceDuration, _buttonBounceStrength, _buttonBounceVibrato, _buttonBounceRandomness, _buttonBounceFadeOut));
        _buttonBounceSequence.Join(_pushNotificationOptInBellIcon.transform.DOShakeRotation(_buttonIconRotateDuration, _buttonIconRotateStrength, _buttonIconRotateVibrato, _buttonIconRotateRandomness, _buttonIconRotateFadeOut));
        // The scale shake and bell rotation run together, then a pause; SetLoops(-1) repeats this
        // until killed. With the defaults one cycle is a 0.5 s shake plus a 0.5 s pause, 1 s in
        // all.
        _buttonBounceSequence.AppendInterval(_buttonBounceRepeatDelay);
        _buttonBounceSequence.SetLoops(-1);
    }

    protected void KillButtonBounceSequence()
    {
        if (_buttonBounceSequence != null)
        {
            _buttonBounceSequence.Kill();
            _buttonBounceSequence = null;
        }

        // Transforms are reset even with no sequence running, because a killed shake stops
        // wherever it was.
        _pushNotificationOptInButton.transform.localScale = Vector3.one;
        _pushNotificationOptInButton.transform.localRotation = new Quaternion();
        _pushNotificationOptInBellIcon.transform.localRotation = new Quaternion();
    }

    protected override void SetState(State state)
    {
        base.SetState(state);
        // Saved after the base call, so the stored value is the state just applied.
        GlobalDataManager.Singleton().SerializePushNotificationSlideoutState(_state);
    }

    protected void HandlePushNotificationsEnabledChanged()
    {
        bool pushNotificationsEnabled = PushNotificationHelper.GetPushNotificationsEnabled();

        bool forcedOpen = false;
        if (GlobalDataManager.Singleton().globalData != null)
            forcedOpen = GlobalDataManager.Singleton().globalData.packSelectPushNotificationSlideoutForcedOpen;

        // Acts only when the slideout was forced open. Permission granted while Open animates to
        // Disabled, granted while Closed snaps to Disabled, and revoked while Closed snaps to
        // Closed again; other combinations change nothing.
        if (forcedOpen)
        {
            //On disable set the player back to closed
            if (!pushNotificationsEnabled && state == State.Closed)
                SnapToClosed();
            //On enable set the player to disabled, with an animation
            else if (pushNotificationsEnabled && state == State.Open)
                AnimateToDisabled();
            else if (pushNotificationsEnabled && state == State.Closed)
                SnapToDisabled();
        }
    }
}
