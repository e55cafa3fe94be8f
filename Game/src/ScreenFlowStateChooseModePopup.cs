/*
 * Popup state that spawns the game mode chooser screen on this display type and enters it through
 * the popup base.
 */
using UnityEngine;

/*
    Popup for choosing a game mode.
 */
public class ScreenFlowStateChooseModePopup : ScreenFlowStatePopup
{
    protected UIChooseModePopup _chooseModePopup;

    public ScreenFlowStateChooseModePopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _chooseModePopup = UIManager.Doubleton(_displayType).SpawnScreen<UIChooseModePopup>();
        base.Enter();
    }
}
