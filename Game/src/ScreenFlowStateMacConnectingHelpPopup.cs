/*
 * Screen flow state whose Enter spawns the Mac connecting help popup on this state's display and
 * stores it as both the managed screen and the managed popup before base entry runs.
 */
using UnityEngine;

public class ScreenFlowStateMacConnectingHelpPopup : ScreenFlowStatePopup
{
    protected UIMacConnectingHelpPopup
        _macConnectingHelpPopup;

    public ScreenFlowStateMacConnectingHelpPopup ()
    {

    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _macConnectingHelpPopup = UIManager.Doubleton(
            _displayType).SpawnScreen<UIMacConnectingHelpPopup>();
        
        base.Enter();
    }
}
