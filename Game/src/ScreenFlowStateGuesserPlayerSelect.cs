using UnityEngine;

/*
    Guesser state for selecting players.
 */
public class ScreenFlowStateGuesserPlayerSelect : ScreenFlowState
{
    protected UIGuesserPlayerSelectScreen _playerSelectScreen;

    public ScreenFlowStateGuesserPlayerSelect() : base() {}

    public override void Enter()
    {
        _managedScreen = _playerSelectScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIGuesserPlayerSelectScreen>();
        base.Enter();

        // Only the Primary display saves reconstruction progress, which avoids writing twice.
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            ReconstructionAbstractionHelper.SetScreenToPlayerSelect(ModeManager.Singleton().currentMode); // Needs to be AFTER spawn so required Singletons have had Awake called.
            ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
        }
    }

    public override void Exit()
    {
        base.Exit();
    }
}
