/*
 * A ResolveButton with a timed cooldown and a hint manager. In normal play, each press raises
 * OnButtonPressed and then locks the button. UpdateButton adds frame time and fills the cooldown
 * bar until the configured cooldown is reached. In ContentTest mode the label becomes QUIT, and
 * presses raise OnQuitButtonPressed without any cooldown. Hint calls are forwarded to
 * SkipButtonHintManager, which is updated every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class SkipButton : ResolveButton
{
	[Header("References")]
	[SerializeField] protected Image _skipButtonCooldownBar;
	[SerializeField] protected SkipButtonHintManager _skipButtonHintManager;
	
	public Action OnQuitButtonPressed = () => { };

	protected bool _coolingDown = false;
	protected float _cooldownCounter = 0;

	public override void EnterButton()
	{
		base.EnterButton();

		if (DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.ContentTest)
		{
			SetupQuitButton();
		}
	}

	public override void UpdateButton(float deltaTime)
	{
		base.UpdateButton(deltaTime);

		if (_coolingDown)
		{
			_cooldownCounter += deltaTime;

			// Fill is elapsed time over cooldown time; for example, 1.5 s of a 3 s cooldown gives
			// 0.5.
			_skipButtonCooldownBar.fillAmount = _cooldownCounter / GameplayConfig.Singleton().gameplaySkipButtonCooldownTime;

			if (_cooldownCounter >= GameplayConfig.Singleton().gameplaySkipButtonCooldownTime)
			{
				// ExitCooldown must run first, because SetButtonInteractable ignores calls while
				// _coolingDown is true.
				ExitCooldown();
				SetButtonInteractable(true);
			}
		}

		_skipButtonHintManager.UpdateHintManager(deltaTime);
	}

	protected void EnterCooldown()
	{
		// The button is disabled before the flag is set; in the other order the override would
		// ignore the call.
		SetButtonInteractable(false);

		_coolingDown = true;
	}

	public void ExitCooldown()
	{
		_skipButtonCooldownBar.fillAmount = 0;

		_cooldownCounter = 0;
		_coolingDown = false;
	}

	public override void SetButtonInteractable(bool isInteractable)
	{
		// While the cooldown runs, calls are ignored, so nothing can re-enable the button before
		// the cooldown ends.
		if( _coolingDown == false)
		{
			_button.interactable = isInteractable;
		}
	}

	protected override void HandleButtonPressed()
	{
		if (DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.ContentTest)
		{
			if (OnQuitButtonPressed != null)
			{
				OnQuitButtonPressed();
			}
		}
		else
		{
			if (OnButtonPressed != null) { OnButtonPressed(); }

			EnterCooldown();
		}
	}

	protected void SetupQuitButton()
	{
		// GetComponentInChildren also searches this GameObject itself.
		if (GetComponentInChildren<TextMeshProUGUI>() != null)
		{
			GetComponentInChildren<TextMeshProUGUI>().text = "QUIT";
		}
		else
		{
			Debug.LogError("Skip button has no Text component in its children!");
		}
	}

	public override void EnterGameplay()
	{
		base.EnterGameplay();

		_skipButtonHintManager.EnableSkipHint();
	}

	public void NewPhrase()
	{
		_skipButtonHintManager.NewPhrase();
	}

	public void EmojiChanged()
	{
		_skipButtonHintManager.EmojiChanged();
	}

	public void OnSkipHintAnimationStartLoop()
	{
		_skipButtonHintManager.OnSkipHintAnimationStartLoop();
	}
}
