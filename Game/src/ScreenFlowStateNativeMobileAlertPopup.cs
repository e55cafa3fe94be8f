/*
 * Alert popup state that spawns the native alert shell and passes it the title, body, button
 * labels and close flag. Each pressed button label is forwarded to OnAlertButtonPressed.
 */
using UnityEngine;

public class ScreenFlowStateNativeMobileAlertPopup : ScreenFlowStateNativeMobilePopup
{
    protected UINativeMobileAlertPopup _nativeAlertPopupShell;
    protected string _titleText, _bodyText;
    protected string[] _buttonOptions;
    protected bool _closeWhenNativeAlertFinished;

    public System.Action<string> OnAlertButtonPressed = (string a) => { };

    public ScreenFlowStateNativeMobileAlertPopup (string titleText, string bodyText, string[] buttonOptions,
        bool showNativePopupFeedbackOnOtherScreen, string textToShowOnOtherScreen,
        bool closeWhenNativeAlertFinished = true)
    : base (showNativePopupFeedbackOnOtherScreen, textToShowOnOtherScreen)
    {
        _titleText = titleText;
        _bodyText = bodyText;
        _buttonOptions = buttonOptions;
        _closeWhenNativeAlertFinished = closeWhenNativeAlertFinished;
    }

    public override void Enter()
    {
        // The shell is also stored in the base class's _nativeMobilePopupShell, which the base
        // Enter reads, so this assignment has to come before base.Enter.
        _managedScreen = _managedPopup = _nativeMobilePopupShell = _nativeAlertPopupShell = UIManager.Doubleton(
            _displayType).SpawnScreen<UINativeMobileAlertPopup>();
        
        _nativeAlertPopupShell.OnAlertButtonPressed += HandleAlertButtonPressed;

        _nativeAlertPopupShell.SetAlertValues(_titleText, _bodyText, _buttonOptions,
            _closeWhenNativeAlertFinished);

        base.Enter();
    }

    public override void Exit()
    {
        _nativeAlertPopupShell.OnAlertButtonPressed -= HandleAlertButtonPressed;
        
        base.Exit();
    }

    /// <summary>
    /// Virtual so subclasses can act on the label; an override that calls this base still forwards
    /// the label to OnAlertButtonPressed.
    /// </summary>
    protected virtual void HandleAlertButtonPressed (string button)
    {
        OnAlertButtonPressed(button);
    }

}
