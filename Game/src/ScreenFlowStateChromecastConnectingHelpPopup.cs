/*
 * Popup state that spawns the Chromecast connecting help screen for this display type, sets it as
 * managed screen and popup, then runs the base Enter.
 */
using UnityEngine;

/*
    Displays info for connecting Chromecast
 */
public class ScreenFlowStateChromecastConnectingHelpPopup : ScreenFlowStatePopup
{
    protected UIChromecastConnectingHelpPopup _chromecastConnectingHelpPopup;

    public ScreenFlowStateChromecastConnectingHelpPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _chromecastConnectingHelpPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIChromecastConnectingHelpPopup>();
        base.Enter();
    }
}
