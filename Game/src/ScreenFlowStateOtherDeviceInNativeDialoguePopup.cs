/*
 * Popup state saying the other device is in a native dialogue; it spawns the popup and sets it up
 * with the animate-in flag and the action text given at construction.
 */
using UnityEngine;

public class ScreenFlowStateOtherDeviceInNativeDialoguePopup : ScreenFlowStatePopup
{
    protected UIOtherDeviceInNativeDialoguePopup _otherDeviceActionPopup;
    protected bool _animateIn;
    protected string _actionText;

    public ScreenFlowStateOtherDeviceInNativeDialoguePopup (bool animateIn, string actionText)
    {
        _animateIn = animateIn;
        _actionText = actionText;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _otherDeviceActionPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIOtherDeviceInNativeDialoguePopup>();
        _otherDeviceActionPopup.SetupPopup(_animateIn, _actionText);

        base.Enter();
    }
}
