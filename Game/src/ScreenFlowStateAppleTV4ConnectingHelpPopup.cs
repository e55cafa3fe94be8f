/*
 * Popup state that spawns the Apple TV 4 connecting help screen for this display type and
 * registers it as both managed screen and popup before entering.
 */
using UnityEngine;

/*
    Displays info for connecting Appletv4
 */
public class ScreenFlowStateAppleTV4ConnectingHelpPopup : ScreenFlowStatePopup
{
    protected UIAppleTV4ConnectingHelpPopup _appleTV4ConnectingHelpPopup;

    public ScreenFlowStateAppleTV4ConnectingHelpPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _appleTV4ConnectingHelpPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIAppleTV4ConnectingHelpPopup>();
        base.Enter();
    }
}
