using UnityEngine;

/*
    Debug menu to see if in app purchasing is working. Non-Dev players can access
    this by selecting the background of the game 12 times without selecting a game mode.
 */
public class ScreenFlowStateIAPDebugMenuPopup : ScreenFlowStatePopup
{
    /// <summary>
    /// Only spawns the debug popup.
    /// </summary>
    private UIIAPDebugMenuPopup _iapDebugMenuPopup;

    public ScreenFlowStateIAPDebugMenuPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _iapDebugMenuPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIIAPDebugMenuPopup>();
        base.Enter();
    }
}
