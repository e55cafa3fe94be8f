using UnityEngine;
using System;

// Holds the logic to handle a popup presented to the user using native alerts.
// Exists to show core native alerts and be extended upon on UX side for rich native alerts.
public class UINativeMobileAlertPopup : UINativeMobilePopup
{
	// The data to set up the alert with.
	protected bool _closeWhenNativeAlertFinished;
	protected string _titleText;
    protected string _bodyText;
    protected string[] _buttonOptions;

	public System.Action<string> OnAlertButtonPressed = delegate { }; // What button was pressed, if any.
    
    #region UINativeMobilePopup Functions

    /// <summary>
    /// Must be called before the popup enters; DeployNativePopup uses these values.
    /// </summary>
    public void SetAlertValues(string titleText, string bodyText, string[] buttonOptions, bool closeWhenNativeAlertFinished)
    {
        _titleText = titleText;
        _bodyText = bodyText;
        _buttonOptions = buttonOptions;
        _closeWhenNativeAlertFinished = closeWhenNativeAlertFinished;
    }

    /// <summary>
    /// Reports the pressed button first, then closes only if the alert was set up to close when
    /// finished.
    /// </summary>
    protected void HandleAlertButtonPressed(string button)
    {
        OnAlertButtonPressed(button);

        if (_closeWhenNativeAlertFinished)
        {
            HandleCloseButtonPressed();
        }
    }
    
    /// <summary>
    /// Shows the system alert; its last button is the yes of the dialog, its first the no.
    /// </summary>
    protected override void DeployNativePopup()
    {
        string yes = _buttonOptions[_buttonOptions.Length - 1], no = _buttonOptions[0];
        velridex.NativeDialog.OpenDialog(_titleText, _bodyText, yes, no, () => HandleAlertButtonPressed(yes), () => HandleAlertButtonPressed(no));
    }

    protected override bool NativeAlertsSupportedOnThisPlatform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }

    #endregion
}
