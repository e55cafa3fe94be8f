/*
 * Plays the splash animation for a game mode. Both animations are hidden, and then the one for the
 * mode is started, with casual as the fallback. When it reports completion, the handler
 * unsubscribes and asks that animation to move to the next screen. In debug mode, pressing Q
 * restarts the secondary display's splash state with the same mode.
 */
using UnityEngine;

public class UIModeSplashScreen : UIScreen
{
	[Header("References")]
	[SerializeField] protected CompetitiveModeSplashAnimation _competitiveModeSplashAnimation;
	[SerializeField] protected CasualModeSplashAnimation _casualModeSplashAnimation;

	protected GameMode _mode;
	/// <summary>
	/// This is the animation whose completion event is subscribed, so HandleAnimationComplete can
	/// unsubscribe from the right one.
	/// </summary>
	protected ModeSplashAnimation _currentAnimation;

	public override void UpdateScreen(float deltaTime)
	{
		base.UpdateScreen(deltaTime);

		if (DebugConfig.Singleton().GetDebugModeSplashScreen() && Input.GetKeyDown(KeyCode.Q))
		{
			ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary).SetState(new ScreenFlowStateModeSplash(_mode));
		}
	}

	public void DoModeAnimation(GameMode mode)
	{
		_mode = mode;

		_competitiveModeSplashAnimation.gameObject.SetActive(false);
		_casualModeSplashAnimation.gameObject.SetActive(false);

		if (mode == GameMode.Competitive)
		{
			Animate(_competitiveModeSplashAnimation);
		}
		else if (mode == GameMode.Casual)
		{
			Animate(_casualModeSplashAnimation);
		}
		else
		{
			Debug.LogErrorFormat("No splash screen made for game mode {0}! Defaulting to casual mode splash.", mode.ToString());
			Animate(_casualModeSplashAnimation);
		}
	}

	protected void Animate(ModeSplashAnimation modeSplashAnimation)
	{
		_currentAnimation = modeSplashAnimation;
		modeSplashAnimation.OnAnimationComplete += HandleAnimationComplete;
		modeSplashAnimation.DoAnimation(_displayType);
	}

	protected void HandleAnimationComplete()
	{
		// Unsubscribing first keeps a later completion from this animation from advancing twice.
		_currentAnimation.OnAnimationComplete -= HandleAnimationComplete;
		NextScene();
	}

	protected void NextScene()
	{
		_currentAnimation.NextScreen(_displayType);
	}
}
