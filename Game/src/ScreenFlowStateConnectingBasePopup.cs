/*
 * Abstract popup state that watches SOLBEZO for the start of a reconstruction while it is entered.
 * When one begins, it pushes a ScreenFlowStateReconstructionPopup on top of itself. It subscribes
 * before the popup base enters and undoes the subscription on Exit. Subclasses extend the virtual
 * subscribe and unsubscribe pair to watch more events.
 */
using UnityEngine;

/*
    A base class for things that may have a connecting state and need to spawn a reconstruction screen. (based ideally on full automation)
 */
public abstract class ScreenFlowStateConnectingBasePopup : ScreenFlowStatePopup
{
    private ScreenFlowStateReconstructionPopup _referencedReconstructionPopup;

    protected ScreenFlowStateConnectingBasePopup() : base() {}

    public override void Enter()
    {
        SubscribeToConnectingActions();

        base.Enter();
    }

    public override void Exit()
    {
        UnsubscribeFromConnectingActions();

        if (_referencedReconstructionPopup != null)
        {
            _referencedReconstructionPopup.OnEarlyBailout -= HandleEarlyReconstructionBailout;
        }

        base.Exit();
    }

    protected virtual void SubscribeToConnectingActions()
    {
        SOLBEZO.OnReconstructionStarted += HandleReadyForReconstruction;
    }

    protected virtual void UnsubscribeFromConnectingActions()
    {
        SOLBEZO.OnReconstructionStarted -= HandleReadyForReconstruction;
    }

    protected void HandleReadyForReconstruction(SOLBEZODiscoveredDeviceOption deviceOption, bool initiatedConnection)
    {
        // Unsubscribing first means a second reconstruction event cannot push another popup. The
        // bailout event is watched only after the new state has been pushed.
        UnsubscribeFromConnectingActions();
        _referencedReconstructionPopup = new ScreenFlowStateReconstructionPopup(deviceOption, initiatedConnection);
        screenFlowStateMachine.PushState(_referencedReconstructionPopup);
        _referencedReconstructionPopup.OnEarlyBailout += HandleEarlyReconstructionBailout;
    }
    
    protected virtual void HandleEarlyReconstructionBailout()
    {
        // Gets responses to this event
    }
}
