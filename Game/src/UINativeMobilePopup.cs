using UnityEngine;

// Natively renders some sort of popup to display info to the user. Extended upon for alerts, alert sheets, and share sheets.
public abstract class UINativeMobilePopup : UIPopup
{
    // Display the other player something if this is running on the primary AND the app has the secondary open.
    protected bool _showNativePopupFeedbackOnOtherScreen;
    protected string _textToShowOnOtherScreen;
    protected int _framesToWait;
    protected bool _waitingToShowOtherScreenNativeFeedback;
    protected int _framesWaited;

    #region UINativeMobilePopup Functions

    /// <summary>
    /// Call before EnterScreen; the flag decides whether the other device is told to show a waiting
    /// popup.
    /// </summary>
    public void SetNativeMobilePopupValues(bool showNativePopupFeedbackOnOtherScreen, string textToShowOnOtherScreen)
    {
        _showNativePopupFeedbackOnOtherScreen = showNativePopupFeedbackOnOtherScreen;
        _textToShowOnOtherScreen = textToShowOnOtherScreen;
    }
    
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // The base class returns false, so unless a subclass overrides this the popup logs an
        // error and closes right away.
        if (NativeAlertsSupportedOnThisPlatform())
        {
            // On a local connection there is no other screen to notify.
            if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.None)
            {
                _waitingToShowOtherScreenNativeFeedback = false;

                // Because UIOtherDeviceInNativeDialoguePopup will not exist in LOCAL, we can just set this to false.
                _showNativePopupFeedbackOnOtherScreen = false;
            }
            else
            {
                _waitingToShowOtherScreenNativeFeedback = _showNativePopupFeedbackOnOtherScreen;

                // Wait for RPC sendoff before opening the native popup on non-local.
                _framesToWait = SOLBEZOConfig.Singleton().GetFramesToWaitForRPCSendoff(SOLBEZO.GetActiveConnectionType());
            }

            if (_waitingToShowOtherScreenNativeFeedback)
            {
                // The push is sent first, and the native popup is delayed for _framesToWait frames
                // so the RPC leaves before a native dialog can stall the app.
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPushGameStateOtherDeviceInNativePopup(!SOLBEZO.HasLocalSecondaryDisplay(), _textToShowOnOtherScreen);
                _framesWaited = 0;
            }
            else
            {
                DeployNativePopup();
            }
        }
        else
        {
            // If this happens, something broke and we should check this logic.
            Debug.LogError("Native Mobile Popups not supported on this platform!");
            OnPopupClosed();
        }
    }

    public override void UpdateScreen(float deltaTime)
    {
        base.UpdateScreen(deltaTime);

        // Wait a number of frames so the RPC is sent before the native popup is opened.
        if (_waitingToShowOtherScreenNativeFeedback)
        {
            _framesWaited++;
            // With _framesToWait at 0 or 1 the popup still deploys on the first update, never in
            // the same frame as EnterScreen.
            if (_framesWaited >= _framesToWait)
            {
                _waitingToShowOtherScreenNativeFeedback = false;
                DeployNativePopup();
            }
        }
    }

    public override void ExitScreen()
    {
        // Pops the other device's state only when it was pushed; on local this flag was cleared on
        // entry.
        if (NativeAlertsSupportedOnThisPlatform() && _showNativePopupFeedbackOnOtherScreen)
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameStateOtherDeviceInNativePopup();
        }
        base.ExitScreen();
    }

    protected abstract void DeployNativePopup();

    protected virtual bool NativeAlertsSupportedOnThisPlatform()
    {
        return false;
    }
    
    #endregion
}
