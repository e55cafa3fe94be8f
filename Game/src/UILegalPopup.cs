/*
 * A sliding popup with terms-of-service and privacy-policy buttons whose click actions come from
 * the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UILegalPopup : UISlidingPopup
{
	[Header("Buttons")]
	[SerializeField] protected Button _termsOfServiceButton = null;
	[SerializeField] protected Button _privacyPolicyButton = null;

	public void AddListenersToButtonClickEvents(UnityAction termsOfServiceCallback, UnityAction privacyPolicyCallback)
	{
		// Listeners are only added here and never removed, so calling this twice runs each
		// callback twice per click.
		_termsOfServiceButton.onClick.AddListener(termsOfServiceCallback);
		_privacyPolicyButton.onClick.AddListener(privacyPolicyCallback);
	}
}
