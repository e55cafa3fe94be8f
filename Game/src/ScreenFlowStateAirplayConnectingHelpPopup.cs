/*
 * Popup state that spawns the Airplay connecting help screen on this state's display type and
 * registers it with the popup base before entering.
 */
using UnityEngine;

/*
    Displays info for connecting Airplay
 */
public class ScreenFlowStateAirplayConnectingHelpPopup : ScreenFlowStatePopup
{
    protected UIAirplayConnectingHelpPopup _airplayConnectingHelpPopup;

    public ScreenFlowStateAirplayConnectingHelpPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _airplayConnectingHelpPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIAirplayConnectingHelpPopup>();
        base.Enter();
    }
}
