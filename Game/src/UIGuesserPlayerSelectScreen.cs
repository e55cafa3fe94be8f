/*
 * Sets up the guesser player-select screen. On entry it records itself as the static instance and
 * starts menu music. It then builds a transition manager bound to this screen, passes the display
 * type to its three containers and moves to the player-menu state. On exit it clears the static
 * instance before the base exit runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuesserPlayerSelectScreen : UIPlayerSelectScreen
{
	[Header("References")]

	[SerializeField] protected GuesserPlayerMenuContainer _playerMenuContainer;
	[SerializeField] protected GuesserTakePhotoContainer _takePhotoContainer;
	[SerializeField] protected GuesserConfirmPhotoContainer _confirmPhotoContainer;

	public GuesserPlayerMenuContainer playerMenuContainer { get { return _playerMenuContainer; } }
	public GuesserTakePhotoContainer takePhotoContainer { get { return _takePhotoContainer; } }
	public GuesserConfirmPhotoContainer confirmPhotoContainer { get { return _confirmPhotoContainer; } }

	public GuesserPlayerSelectTransitionManager transitionManager { get { return _transitionManager; } }

	protected GuesserPlayerSelectTransitionManager _transitionManager;

	/// <summary>
	/// Holds the most recently entered instance, so a later entry replaces it. Any exit sets it
	/// back to null, whichever instance exited, and Singleton() then returns null.
	/// </summary>
	protected static UIGuesserPlayerSelectScreen _singleton = null;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		_singleton = this;

		AudioManager.Singleton().music.MenuMusic();

		_transitionManager = new GuesserPlayerSelectTransitionManager(this);

		_playerMenuContainer.SetDisplayType(_displayType);
		_takePhotoContainer.SetDisplayType(_displayType);
		_confirmPhotoContainer.SetDisplayType(_displayType);

		TransitionTo(new GuesserPlayerMenuState());
	}

	public override void ExitScreen()
	{
		_singleton = null;
		base.ExitScreen();
	}

	public static UIGuesserPlayerSelectScreen Singleton()
	{
		return _singleton;
	}
}
