/*
 * Fills a network error popup from a preset passed to Init, which has to run before EnterScreen
 * for the texts to change. EnterScreen wires the continue button to close the popup. It shows the
 * support button only when the preset has support text and the platform can open a browser.
 * ExitScreen drops the listeners of both buttons.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

// Holds the logic to handle a popup when a network error has occurred.
public class UINetworkErrorPopup : UIScalingPopup
{
	[Header("References (UINetworkErrorPopup)")]
	[SerializeField] protected TextMeshProUGUI _headerText = null;
	[SerializeField] protected TextMeshProUGUI _titleText = null;
	[SerializeField] protected TextMeshProUGUI _bodyText = null;
	[SerializeField] protected TextMeshProUGUI _supportButtonText = null;
	[SerializeField] protected Button _supportButton = null;
	[SerializeField] protected TextMeshProUGUI _continueButtonText = null;
	[SerializeField] protected Button _continueButton = null;

	[Header("Settings (UINetworkErrorPopup)")]
	[SerializeField] protected string _headerBaseText = "ERROR - ";

	protected NetworkErrorPreset _errorPreset;

    public UINetworkErrorPopup()
    {
    }
    
	public void Init(NetworkErrorPreset errorPreset)
	{
		_errorPreset = errorPreset;
	}
	
    #region UIScreenFlowEntry Functions

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

		_continueButton.onClick.AddListener(HandleCloseButtonPressed);

		// With no preset, the texts keep whatever the prefab holds and the support button keeps
		// its current active state.
		if (_errorPreset != null)
		{
			// Should not need to make it here for hidden errors.
			if (_errorPreset.dontShowPopup)
			{
				// A preset marked as hidden only logs an error here; the popup is still filled in
				// and shown.
				Debug.LogErrorFormat("Should not be showing popup for error {0}: {1}",_errorPreset.errorCode.ToString(), _errorPreset.title);
			}

			_headerText.text = _headerBaseText + _errorPreset.errorCode.ToString();

			_titleText.text = _errorPreset.title;
	        _bodyText.text = _errorPreset.description;
			
			_continueButtonText.text = _errorPreset.buttonText;

			if (string.IsNullOrEmpty(_errorPreset.supportButtonText))
			{
				// Don't show.
				_supportButton.gameObject.SetActive(false);
			}
			else if (!PlatformDetectionHelper.InternetBrowserSupportedOnThisPlatform())
			{
				// Don't show.
				_supportButton.gameObject.SetActive(false);
			}
			else
			{
				// Normal setup.
				_supportButton.gameObject.SetActive(true);
				_supportButtonText.text = _errorPreset.supportButtonText;
				_supportButton.onClick.AddListener(HandleSupportButtonPressed);
			}
		}
    }

    public override void ExitScreen()
    {
        base.ExitScreen();

		// Clearing both buttons on exit keeps listeners from piling up when the popup is entered
		// again.
		_supportButton.onClick.RemoveAllListeners();
		_continueButton.onClick.RemoveAllListeners();
    }

    #endregion

    #region Callback Functions

    protected void HandleSupportButtonPressed()
    {
		CustomerSupportHelper.OpenCustomerSupportWebsite();
    }

    #endregion
}
