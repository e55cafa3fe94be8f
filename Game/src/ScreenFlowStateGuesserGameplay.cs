/*
 * Guesser gameplay state that spawns the gameplay screen and hands it optional reconstruction data
 * before entering. The data comes from one of three constructors: none (null), an existing
 * GameplayReconstructionData, or a network struct wrapped in a new GameplayReconstructionData.
 */
using UnityEngine;

/*
    The Guesser's state for playing the typing game.
 */
public class ScreenFlowStateGuesserGameplay : ScreenFlowState
{
    protected GameplayReconstructionData _reconstructionData;
    protected UIGuesserGameplayScreen _guesserGameplayScreen;

    public ScreenFlowStateGuesserGameplay() : base()
    {
        _reconstructionData = null;
    }

    public ScreenFlowStateGuesserGameplay(GameplayReconstructionData reconstructionData) : base()
    {
        _reconstructionData = reconstructionData;
    }

    public ScreenFlowStateGuesserGameplay(GameplayReconstructionData.NetworkStruct reconstructionData) : base()
    {
        _reconstructionData = new GameplayReconstructionData(reconstructionData);
    }

    /// <summary>
    /// Exposes the spawned screen; it is null until Enter has run.
    /// </summary>
    public UIGuesserGameplayScreen guesserGameplayScreen { get { return _guesserGameplayScreen; } }

    public override void Enter()
    {
        _managedScreen = _guesserGameplayScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIGuesserGameplayScreen>();
        _guesserGameplayScreen.SetGameplayReconstructionData(_reconstructionData);
        base.Enter();
    }
}
