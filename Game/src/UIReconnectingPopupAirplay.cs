/// <summary>
/// Reconnecting popup for Airplay that replays the tutorial widget's video whenever Airplay
/// connects or disconnects. On entry the video plays only if the base class found the relied-on
/// network available. The handlers added to the static Airplay events are removed on exit.
/// </summary>
public class UIReconnectingPopupAirplay : UIReconnectingPopup
{
    [UnityEngine.Header("References")]
    [UnityEngine.SerializeField] protected AirplayVideoTutorialWidget _airplayWidget;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        
        if(_networkingTypeDisabled == false)
            _airplayWidget.PlayAppropriateVideo();
        
        SOLBEZOAirplayHelper.OnAirplayConnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnAirplayDisconnected += UpdateAirplayFeedback;
    }

    public override void ExitScreen()
    {
        base.ExitScreen();
        SOLBEZOAirplayHelper.OnAirplayConnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnAirplayDisconnected -= UpdateAirplayFeedback;
    }

    protected void UpdateAirplayFeedback()
    {
        _airplayWidget.PlayAppropriateVideo();
    }
}
