/*
 * Popup state listing connection help topics. Each of its five buttons pushes a dedicated help
 * popup for iOS, Apple TV 4, Chromecast, Airplay or Mac. Matchmaking is stopped on Enter and
 * started again on Exit, so device discovery stays paused from Enter to Exit.
 */
using UnityEngine;

/*
    This is a help popup to help guide users on the primary way
    to connect to Versus: iOS, Airplay, Chromecast, and Macbook
 */
public class ScreenFlowStateConnectionHelpPopup : ScreenFlowStatePopup
{
    protected UIConnectionHelpPopup _connectionHelpPopup;

    public ScreenFlowStateConnectionHelpPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _connectionHelpPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIConnectionHelpPopup>();
        // This call pairs with StartMatchmaking in Exit; only Exit resumes discovery.
        SOLBEZO.StopMatchmaking();
        _connectionHelpPopup.OnIOSHelpPressed += HandleIOSHelpPressed;
        _connectionHelpPopup.OnAppleTV4HelpPressed += HandleAppleTV4HelpPressed;
        _connectionHelpPopup.OnChromecastHelpPressed += HandleChromecastHelpPressed;
        _connectionHelpPopup.OnAirplayHelpPressed += HandleAirplayHelpPressed;
        _connectionHelpPopup.OnMacHelpButtonPressed += HandleMacHelpPressed;
        base.Enter();
    }

    public override void Exit()
    {
        // Each of the five subscriptions made in Enter is removed here, so the screen's button
        // events no longer reach this state.
        _connectionHelpPopup.OnIOSHelpPressed -= HandleIOSHelpPressed;
        _connectionHelpPopup.OnAppleTV4HelpPressed -= HandleAppleTV4HelpPressed;
        _connectionHelpPopup.OnChromecastHelpPressed -= HandleChromecastHelpPressed;
        _connectionHelpPopup.OnAirplayHelpPressed -= HandleAirplayHelpPressed;
        _connectionHelpPopup.OnMacHelpButtonPressed -= HandleMacHelpPressed;
        SOLBEZO.StartMatchmaking();
        base.Exit();
    }

    protected void HandleIOSHelpPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateIOSConnectingHelpPopup());
    }

    protected void HandleAppleTV4HelpPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateAppleTV4ConnectingHelpPopup());
    }

    protected void HandleChromecastHelpPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateChromecastConnectingHelpPopup());
    }

    protected void HandleAirplayHelpPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateAirplayConnectingHelpPopup());
    }

    protected void HandleMacHelpPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateMacConnectingHelpPopup());
    }
}
