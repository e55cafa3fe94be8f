/*
 * Popup state for the feedback reminder. It keeps one static slot per display type, so other code
 * can reach the open popup through Doubleton and close it with CloseGuesserPopup. Matchmaking is
 * paused while the popup is open, but only when a connection state is currently entered.
 */
using UnityEngine;

/*
    Popup for reminding users to give feedback on their gaemplay experience via a Typeform
 */
public class ScreenFlowStateFeedbackRequestPopup : ScreenFlowStatePopup
{
    protected UIFeedbackRequestPopup _feedbackRequestPopup;
    protected bool _animateScrimIntro;
    private static ScreenFlowStateFeedbackRequestPopup _doubletonPrimary;
    private static ScreenFlowStateFeedbackRequestPopup _doubletonSecondary;

    public ScreenFlowStateFeedbackRequestPopup(bool animateScrimIntro = false) : base()
    {
        _animateScrimIntro = animateScrimIntro;
    }

    public override void Enter()
    {
        // Any display type other than Primary is stored in the secondary slot.
        if (_displayType == SOLBEZODisplayType.Primary) {
            _doubletonPrimary = this;
        } else {
            _doubletonSecondary = this;
        }
        
        _managedScreen = _managedPopup = _feedbackRequestPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIFeedbackRequestPopup>();
        _feedbackRequestPopup.Init(_animateScrimIntro);
        if (ScreenFlowStateConnection.Singleton() != null)
        {
            SOLBEZO.StopMatchmaking();
        }
        base.Enter();
    }

    public override void Exit()
    {
        // A slot is cleared only if it still holds this instance, so a newer popup that took the
        // slot is not erased.
        if (_doubletonPrimary != null && _doubletonPrimary == this)
        {
            _doubletonPrimary = null;
        }
        else if (_doubletonSecondary != null && _doubletonSecondary == this)
        {
            _doubletonSecondary = null;
        }
        // The connection check is made again at exit; the result from Enter is not remembered.
        if (ScreenFlowStateConnection.Singleton() != null)
        {
            SOLBEZO.StartMatchmaking();
        }
        base.Exit();
    }

    public void CloseGuesserPopup(bool acceptedReminder)
    {
        _feedbackRequestPopup.CloseGuesserPopup(acceptedReminder);
    }

    public static ScreenFlowStateFeedbackRequestPopup Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
}
