using UnityEngine;

/*
    Debug menu to see if in app purchasing is working. It opens from the debug menu
    (UIDebugMenuPopup) where DebugConfig enables the monetization debug menu.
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
