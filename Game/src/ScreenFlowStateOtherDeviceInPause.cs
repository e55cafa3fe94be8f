/*
 * Screen state that spawns the other-device-in-pause popup as a plain managed screen, without
 * setting a managed popup, and lets callers close it through ClosePopup.
 */
using UnityEngine;

public class ScreenFlowStateOtherDeviceInPause : ScreenFlowState
{
    protected UIOtherDeviceInPausePopup _otherDeviceInPausePopup;
    

    public ScreenFlowStateOtherDeviceInPause()
    {

    }

    public override void Enter()
    {
        _managedScreen = _otherDeviceInPausePopup = UIManager.Doubleton(_displayType).SpawnScreen<UIOtherDeviceInPausePopup>();

        base.Enter();
    }

    public void ClosePopup ()
    {
        _otherDeviceInPausePopup.ClosePopup();
    }
}
