/*
 * Screen flow state whose Enter spawns the max players popup on this state's display and stores it
 * as both the managed screen and the managed popup.
 */
using UnityEngine;

public class ScreenFlowStateMaxPlayersPopup : ScreenFlowStatePopup
{
    protected UIMaxPlayersPopup _maxPlayersPopup;
    

    public ScreenFlowStateMaxPlayersPopup()
    {

    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _maxPlayersPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIMaxPlayersPopup>();

        base.Enter();
    }
}
