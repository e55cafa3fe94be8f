/*
 * Base class for the connection screen. On entry it resets audio, Giphy and player flags, logs
 * analytics, and starts the music and gradient. It then waits for Unity's splash screen to finish
 * before it enables interaction and starts matchmaking. UpdateScreen polls the splash state and
 * counts frames, and once the screen is visible and the frame delay has passed, it tries the
 * pass-expired popup once. Devices already discovered and devices discovered later both go to the
 * abstract AddDiscoveredDevice, and ExitScreen removes that subscription.
 */
using System;
using System.Collections.ObjectModel;
using UnityEngine;

public abstract class UIConnectionScreen : UIScreen
{
	[Header("Config")]
	[SerializeField] protected int _attemptPassRelatedPopupFrameDelay = 10;

	public Action<SOLBEZODiscoveredDevice> OnDeviceSelected = delegate {};

	public Action OnHelpRequested = delegate {};

	[Header("References")]
	public PauseMenuOpenButton menuButton;
	[SerializeField] protected EmojiCloud _emojiCloud;

	protected bool _waitingToAttemptToShowPassRelatedPopup;
	protected bool _attemptedToShowPassRelatedPopup;
	protected int _framesWaitedToAttemptToShowPassRelatedPopup;

	protected bool _waitingOnSplashScreen;

	protected abstract void AddDiscoveredDevice(SOLBEZODiscoveredDevice device);

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		AudioManager.Singleton().SetAudioTogglesToLocalDefaults();

		GiphyManager.Singleton.SetGiphyEnabledToLocalValue();

		AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.connectionScreen, screenFlowState.screenFlowStateMachine.deviceRole.ToString(), false);

		AudioManager.Singleton().music.UnlockTyperMusic();
		AudioManager.Singleton().music.ConnectionScreenMusic();

		if (PlayerDataManager.Singleton() != null)
		{
			PlayerDataManager.Singleton().ResetManualResetBools();
		}

		PrimaryGradientController.Singleton().StartGradientTransition("allGradient");

		// When the splash is still showing, the screen stays non-interactive and UpdateScreen
		// calls HandleScreenVisible later.
		_waitingOnSplashScreen = !UnityEngine.Rendering.SplashScreen.isFinished;

		if (!_waitingOnSplashScreen)
		{
			HandleScreenVisible();
		}
		else
		{
			SetInteractivity(false);
		}
	}

	public override void ExitScreen()
	{
		SOLBEZOMatchmakingManager.OnDeviceAdded -= AddDiscoveredDevice;

		base.ExitScreen();
	}

	public override void UpdateScreen(float deltaTime)
	{
		base.UpdateScreen(deltaTime);

		if (_waitingOnSplashScreen && UnityEngine.Rendering.SplashScreen.isFinished)
		{
			_waitingOnSplashScreen = false;
			HandleScreenVisible();
		}

		if (!_attemptedToShowPassRelatedPopup)
		{
			// The counter runs from the first frame, even while the splash is showing. With a
			// delay of 10 and a splash that ends on frame 30, the attempt happens on that same
			// frame, because HandleScreenVisible sets the waiting flag just above.
			_framesWaitedToAttemptToShowPassRelatedPopup++;

			if (_waitingToAttemptToShowPassRelatedPopup && _framesWaitedToAttemptToShowPassRelatedPopup >= _attemptPassRelatedPopupFrameDelay)
			{
				AttemptToShowPassExpiredPopup();
			}
		}
	}

	protected virtual void AttemptToShowPassExpiredPopup()
	{
		PassManager.Singleton().AttemptToShowPassExpiredPopup(_displayType);
		_attemptedToShowPassRelatedPopup = true;
	}

	protected void HandleScreenVisible()
	{
		SetInteractivity(true);

		StartMatchmaking();

		if (AnalyticsManager.Singleton().LaunchedWithPushNotification() && !AnalyticsManager.Singleton().LaunchPushNotificationProcessed())
		{
			// The origin defaults to empty when the notification has no value for the configured
			// key.
			string originValue = string.Empty;
			object val = AnalyticsManager.Singleton().GetPushNotificationValue(MainController.Singleton().customerSupportConfig.notificationOriginInfoKey);
			if (val != null)
			{
				originValue = (string) val;
			}
			
			if (originValue == MainController.Singleton().customerSupportConfig.feedbackRequestReminderOriginValue)
			{
				// Opens the pause-menu popup on the primary display's state machine, layered on
				// top of its current state.
				ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).PushState(new ScreenFlowStatePauseMenuPopup(ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).GetState()));
			}

			// The launch notification is marked processed, so later entries to this screen skip
			// this block.
			AnalyticsManager.Singleton().MarkLaunchPushNotificationAsProcessed();
		}

		_waitingToAttemptToShowPassRelatedPopup = true;
	}

	protected void ClearLocalNotifications()
	{
	}

	protected void StartMatchmaking()
	{
		SOLBEZO.StartMatchmaking();

		// Devices found before this screen subscribed are replayed first, so none of them is
		// missed. New ones then arrive through OnDeviceAdded.
		ReadOnlyCollection<SOLBEZODiscoveredDevice> discoveredDevices = SOLBEZOMatchmakingManager.GetAllDiscoveredDevices();

		for (int i = 0; i < discoveredDevices.Count; i++)
		{
			AddDiscoveredDevice(discoveredDevices[i]);
		}

		SOLBEZOMatchmakingManager.OnDeviceAdded += AddDiscoveredDevice;

	}
}
