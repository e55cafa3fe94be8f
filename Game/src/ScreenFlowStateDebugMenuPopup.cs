using UnityEngine;

/*
    Debug menu in Main Park to force specific changes to the game.
    Only for Devs, but there could be fun things in this.
 */
public class ScreenFlowStateDebugMenuPopup : ScreenFlowStatePopup
{
    protected UIDebugMenuPopup _debugMenu;

    public ScreenFlowStateDebugMenuPopup() : base() {}

    /// <summary>
    /// Only spawns the menu popup.
    /// </summary>
    public override void Enter()
    {
        _managedScreen = _managedPopup = _debugMenu = UIManager.Doubleton(_displayType).SpawnScreen<UIDebugMenuPopup>();
        base.Enter();
    }
}
