using UnityEngine;

/*
    This screen serves as a way for players to voluntarily
    disconnect from airplay games during the iOS bug we
    experienced 11.13.17-3.2.18
 */
public class ScreenFlowStateAirplayDisconnectPopup : ScreenFlowStatePopup
{
    protected UIAirplayDisconnectPopup _airplayDisconnectPopup;

    public ScreenFlowStateAirplayDisconnectPopup() : base() {}

    /// <summary>
    /// The handler is subscribed before SetUpPopup so a disconnect raised during setup still
    /// reaches this state.
    /// </summary>
    public override void Enter()
    {
        _managedScreen = _managedPopup = _airplayDisconnectPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIAirplayDisconnectPopup>();
        _airplayDisconnectPopup.OnDisconnected += HandleDisconnected;
        _airplayDisconnectPopup.SetUpPopup();
        base.Enter();
    }

    public override void Exit()
    {
        _airplayDisconnectPopup.OnDisconnected -= HandleDisconnected;
        base.Exit();
    }

    /// <summary>
    /// SetState replaces the state stack with a fresh connection screen instead of pushing on top.
    /// </summary>
    protected void HandleDisconnected()
    {
        screenFlowStateMachine.SetState(new ScreenFlowStateConnection());
    }
}
