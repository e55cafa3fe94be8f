using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;

// Holds the logic to handle a popup asking the user to sign up for the mailing list.
public class UIMailingListSignupPopup : UISlidingPopup
{
	[Header("References")]
	[SerializeField] protected MailingListSignupForm _signupForm;
	[SerializeField] protected CanvasGroup _submitButtonCanvasGroup;
	[SerializeField] protected CanvasGroup _initialCanvasGroup;
	[SerializeField] protected CanvasGroup _signedUpCanvasGroup;

	[Header("Settings")]
	[SerializeField] protected int _inputFieldCaretWidth;
	[SerializeField] protected float _inactiveSubmitButtonAlpha;
	[SerializeField] protected DOTweenValues _canvasGroupFadeValues;

	#region UIScreenFlowEntry Functions

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		// Start the gradient.
		PrimaryGradientController.Singleton().StartGradientTransition("hotGradient");

		// The form events are subscribed on every entry and never unsubscribed here, so each
		// re-entry adds another pair of handlers.
		_signupForm.OnEmailFieldUpdated += HandleEmailFieldUpdated;
		_signupForm.OnSubmitEmailPressed += HandleSubmitEmailPressed;

		// Set up the email signup manager with the form.
		_signupForm.Initialize(MainController.Singleton().mailingListConfig.apiKeyMailingListPopup);

		_signupForm.emailInputField.caretWidth = _inputFieldCaretWidth;

		// Run this once to check values initally.
		HandleEmailFieldUpdated(_signupForm.emailInputField.text);
	}

	/// <summary>
	/// The button only dims: a press with an invalid email still reaches HandleSubmitEmailPressed,
	/// which ignores it.
	/// </summary>
	protected void HandleEmailFieldUpdated(string text)
	{
		if (_signupForm.IsValidEmail(text))
		{
			_submitButtonCanvasGroup.alpha = 1f;
		}
		else
		{
			_submitButtonCanvasGroup.alpha = _inactiveSubmitButtonAlpha;
		}
	}

	/// <summary>
	/// The initial group fades out while the thanks group fades in at the same time, both using
	/// _canvasGroupFadeValues.
	/// </summary>
	protected void HandleSubmitEmailPressed(bool isValidEmail)
	{
		if (isValidEmail)
		{
			// Analytics
			AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.emailAddressSubmit, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);

			// Disable the button so it can't be submitted again.
			_signupForm.submitEmailButton.enabled = false;

			// Hide the initial popup.
			_initialCanvasGroup.DOFade(0f, _canvasGroupFadeValues);

			// Show the "Thanks for joining" popup.
			_signedUpCanvasGroup.alpha = 0f;
			// The group is activated at alpha 0 so the fade starts from invisible rather than from
			// its last alpha.
			_signedUpCanvasGroup.gameObject.SetActive(true);
			_signedUpCanvasGroup.DOFade(1f, _canvasGroupFadeValues);
		}
	}

	/// <summary>
	/// The close tap is logged on every exit, whatever caused the popup to leave.
	/// </summary>
	public override void ExitScreen()
    {
        base.ExitScreen();

		// Analytics
		AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.mailingListClose, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
    }

    #endregion
}
