/*
 * Popup state that plays a video and reacts when it ends or is closed. Enter spawns the popup
 * (only for this exact type) and hooks the player's end event to the close handler. Enable and
 * Disable resume and pause playback as other states cover this one. Closing either moves to the
 * connection screen or tells the network layer to pop the game state.
 */
using UnityEngine;
using UnityEngine.Video;

public class ScreenFlowStateVideoPlayerPopup : ScreenFlowStatePopup
{
	protected UIVideoPlayerPopup _uiVideoPlayerPopup = null;

	protected bool _goToConnectionScreenWhenFinished = false;

	public ScreenFlowStateVideoPlayerPopup(bool goToConnectionScreenWhenFinished = false)
	{
		_goToConnectionScreenWhenFinished = goToConnectionScreenWhenFinished;
	}

	public override void Enter()
	{
		// Subclasses skip the spawn here and must assign _uiVideoPlayerPopup themselves before
		// calling this Enter, because the lines after the check dereference it.
		if (GetType() == typeof(ScreenFlowStateVideoPlayerPopup))
		{
			if (_goToConnectionScreenWhenFinished)
			{
				MainController.Singleton().gameUILoader.GetUIPrefab<UIConnectionScreen>(_displayType);
			}

			_managedScreen = _managedPopup = _uiVideoPlayerPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIVideoPlayerPopup>();
		}

		_uiVideoPlayerPopup.SetGoToConnectionScreenWhenSkipped(_goToConnectionScreenWhenFinished);
		_uiVideoPlayerPopup.videoPlayer.loopPointReached += EndReached;

		base.Enter();
	}

	public override void Enable()
	{
		base.Enable();

		_uiVideoPlayerPopup.videoPlayer.Play();
	}

	public override void Disable()
	{
		_uiVideoPlayerPopup.videoPlayer.Pause();

		base.Disable();
	}

	protected override void HandlePopupClosed()
	{
		base.HandlePopupClosed();

		if (_goToConnectionScreenWhenFinished)
		{
			// The tutorial is recorded as watched only on the path that continues to the
			// connection screen.
			GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.TutorialVideoWatched).SetValue(true);
			ScreenFlowStateMachine.Doubleton(_displayType).SetState(new ScreenFlowStateConnection());
		}
		else if (SOLBEZO.IsNetworkLayerActive())
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameState();
		}
	}

	public static void PauseVideo(SOLBEZODisplayType displayType)
	{
		if ( ScreenFlowStateMachine.Doubleton(displayType).GetState().GetType() == typeof(ScreenFlowStateVideoPlayerPopup))
		{
			// The pushed pause state disables this one, which pauses playback through Disable.
			ScreenFlowStateMachine.Doubleton(displayType).PushState(new ScreenFlowStateOtherDeviceInPause());

			SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSendPauseTutorialVideoReceipt();
		}
	}

	public static void HandlePauseVideoReceipt(SOLBEZODisplayType displayType)
	{
		ScreenFlowStateVideoPlayerFeedbackPopup feedbackState = ScreenFlowStateMachine.Doubleton(displayType).GetState() as ScreenFlowStateVideoPlayerFeedbackPopup;

		if (feedbackState != null)
		{
			feedbackState.HandlePauseVideoReceipt();
		}
	}

	void EndReached(VideoPlayer vp)
	{
		HandlePopupClosed();
	}
}
