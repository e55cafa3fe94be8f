/*
 * Abstract base for popups backed by a native mobile dialog. On Enter it passes the other-screen
 * feedback flag and text to _nativeMobilePopupShell, so a subclass has to assign that shell before
 * calling base.Enter.
 */
using UnityEngine;

public abstract class ScreenFlowStateNativeMobilePopup : ScreenFlowStatePopup
{
    protected UINativeMobilePopup _nativeMobilePopupShell;
    protected bool _showNativePopupFeedbackOnOtherScreen;
    protected string _textToShowOnOtherScreen;

    public ScreenFlowStateNativeMobilePopup (bool showNativePopupFeedbackOnOtherScreen, string textToShowOnOtherScreen)
    {
        _showNativePopupFeedbackOnOtherScreen = showNativePopupFeedbackOnOtherScreen;
        _textToShowOnOtherScreen = textToShowOnOtherScreen;
    }

    public override void Enter()
    {
        _nativeMobilePopupShell.SetNativeMobilePopupValues(_showNativePopupFeedbackOnOtherScreen, _textToShowOnOtherScreen);        

        base.Enter();
    }
}
