/*
 * Groups the skip and scored buttons with the CanvasGroup that gates them, and forwards lifecycle
 * calls to both. Enter leaves both buttons unusable until FirstKeyboardButtonPressed enables the
 * scored button and the group is made interactable. ResolveAnimationStarted locks them again. Only
 * the skip button receives per-frame updates, cooldown cancelling and hint calls.
 */
using UnityEngine;

public class ResolveButtonsContainer : RectTransformBehaviour
{
	[Header("References")]
	[SerializeField] protected CanvasGroup _resolveButtonsGroup;
	[SerializeField] protected SkipButton _skipButton;
	[SerializeField] protected ScoredButton _scoredButton;

	public CanvasGroup resolveButtonsGroup { get { return _resolveButtonsGroup; } }
	public SkipButton skipButton { get { return _skipButton; } }
	public ScoredButton scoredButton { get { return _scoredButton; } }


	public void Enter()
	{
		// The scored button stays disabled until the first keyboard press.
		_scoredButton.SetButtonInteractable(false);
		SetResolveButtonsGroupInteractable(false);

		_skipButton.EnterButton();
		_scoredButton.EnterButton();
	}

	public void UpdateContainer(float deltaTime)
	{
		_skipButton.UpdateButton(deltaTime);
	}

	public void Exit()
	{
		_skipButton.ExitButton();
		_scoredButton.ExitButton();
	}

	public void EnterGameplay()
	{
		_skipButton.EnterGameplay();
		_scoredButton.EnterGameplay();
	}

	public void FirstKeyboardButtonPressed()
	{
		_scoredButton.SetButtonInteractable(true);
	}

	public void ResolveAnimationStarted()
	{
		SetResolveButtonsGroupInteractable(false);
		_scoredButton.SetButtonInteractable(false);
	}

	public void SetResolveButtonsGroupInteractable(bool interactable)
	{
		_resolveButtonsGroup.interactable = interactable;
	}

	public void DisableResolveButtonsGroupAndCancelCooldown()
	{
		// ExitCooldown clears the bar and the cooldown flag but does not re-enable the skip
		// button, and the whole group is then switched off.
		_skipButton.ExitCooldown();
		SetResolveButtonsGroupInteractable(false);
	}

	public void OnSkipHintAnimationStartLoop()
	{
		_skipButton.OnSkipHintAnimationStartLoop();
	}
}
