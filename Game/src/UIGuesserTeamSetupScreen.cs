/*
 * Runs the guesser team-setup screen. Entering the screen records the instance in a static slot
 * for its display type. Each frame, the delta time is passed on to the wheel sequence.
 * DoWheelSequence spins the wheel for both teams. When the wheel finishes, the handler moves the
 * local flow and the network layer to the pass-phone state for team A.
 */
using UnityEngine;

public class UIGuesserTeamSetupScreen : UITeamSetupScreen
{
    [Header("References")]
    [SerializeField] protected TeamSetupWheelSequence _wheelSequence;

    /// <summary>
    /// There is one slot per display type. Doubleton returns the screen that last entered with that
    /// type, or null if none has entered yet; every non-Primary type maps to the secondary slot.
    /// </summary>
    private static UIGuesserTeamSetupScreen _doubletonPrimary;
    private static UIGuesserTeamSetupScreen _doubletonSecondary;

    public static UIGuesserTeamSetupScreen Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }
    }

    public override void UpdateScreen(float deltaTime)
    {
        base.UpdateScreen(deltaTime);

        _wheelSequence.UpdateSequence(deltaTime);
    }

    public void DoWheelSequence()
    {
        _wheelSequence.OnWheelSequenceComplete += HandleWheelSequenceComplete;
        _wheelSequence.DoWheelSequence(_teamA, _teamB, _displayType);
    }

    protected void HandleWheelSequenceComplete()
    {
        // The handler unsubscribes before doing anything else. DoWheelSequence subscribes again on
        // each call, so without this the handler would run once more for every earlier spin.
        _wheelSequence.OnWheelSequenceComplete -= HandleWheelSequenceComplete;
        ScreenFlowStateMachine.Doubleton(_displayType).SetState(new ScreenFlowStatePassPhone(CompetitiveModeManager.Singleton().teamA.teamId));
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePassPhone(CompetitiveModeManager.Singleton().teamA.teamId);
    }
}
