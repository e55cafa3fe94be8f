/*
 * Competitive-mode end screen. It offers two buttons: one to play again through the mode splash,
 * and one to return to casual mode. UpdateScreen times how long the screen has been shown so that
 * it can push the feedback request popup.
 */
using UnityEngine.UI;

public class UIPlayAgainScreen : UIScreen
{
	[UnityEngine.Header("References")]
	public PauseMenuOpenButton menuButton;
	[UnityEngine.SerializeField] protected UnityEngine.UI.Button _playAgainButton;
	[UnityEngine.SerializeField] protected UnityEngine.UI.Button _backToCasualModeButton;

	[UnityEngine.Header("Settings")]
	[UnityEngine.SerializeField] protected float _timeBeforeAutoDisplayFeedbackRequestPopup;

	protected float _counter;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		_playAgainButton.onClick.AddListener(HandlePlayAgainButtonPressed);
		_backToCasualModeButton.onClick.AddListener(HandleBackToCasualModeButtonPressed);
	}

	/// <summary>
	/// After _timeBeforeAutoDisplayFeedbackRequestPopup seconds here the feedback request shows, once.
	/// </summary>
	public override void UpdateScreen(float deltaTime)
	{
		base.UpdateScreen(deltaTime);
		// The counter stops growing once it exceeds the limit, so the popup check runs on only one
		// frame. With a limit of 3, a counter of 2.9 plus 0.2 gives 3.1, which triggers the check.
		// On the next frame, 3.1 <= 3 is false, so a failed check is never retried.
		if (_counter <= _timeBeforeAutoDisplayFeedbackRequestPopup)
		{
			_counter += deltaTime;
			if (_counter > _timeBeforeAutoDisplayFeedbackRequestPopup && FeedbackRequestChecker.NeedsFeedbackRequestPopupCompetitiveMode())
			{
				_screenFlowState.screenFlowStateMachine.PushState(new ScreenFlowStateFeedbackRequestPopup(true));
			}
		}
	}

	protected void HandlePlayAgainButtonPressed()
	{
		CompetitiveModeScreenFlowHelper.GoToModeSplashScreen(_displayType);
	}

	protected void HandleBackToCasualModeButtonPressed()
	{
		ModeManager.Singleton().EnterMode(GameMode.Casual, _displayType);
	}
}
