using UnityEngine;

/*
    Help popup to show users how to connect via their iOS device. This is the primary way
    IOS users can connect to Versus.
 */
public class ScreenFlowStateIOSConnectingHelpPopup : ScreenFlowStatePopup
{
    protected UIIOSConnectingHelpPopup _iOSConnectingHelpPopup;

    public ScreenFlowStateIOSConnectingHelpPopup() : base() {}

    public override void Enter()
    {
        // Only spawns the help popup and holds no subscriptions.
        _managedScreen = _managedPopup = _iOSConnectingHelpPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIIOSConnectingHelpPopup>();
        base.Enter();
    }
}
