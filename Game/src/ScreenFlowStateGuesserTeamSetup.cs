/*
 * Team setup state that spawns its screen, enters, and fills the screen with the two team ids
 * given at construction. Only on the Primary display does it also record TeamSetup as the cached
 * competitive screen, store the teams in CompetitiveModeManager and save reconstruction data for
 * the current mode.
 */
using UnityEngine;

/*
    Guesser state for setting up two teams before gameplay.
 */
public class ScreenFlowStateGuesserTeamSetup : ScreenFlowState
{
    protected UIGuesserTeamSetupScreen _teamSetupScreen;
    protected TeamId _teamA;
    protected TeamId _teamB;

    public ScreenFlowStateGuesserTeamSetup(TeamId teamA, TeamId teamB) : base() 
    {
        _teamA = teamA;
        _teamB = teamB;
    }

    public override void Enter()
    {
        _managedScreen = _teamSetupScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIGuesserTeamSetupScreen>();
        base.Enter();
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.TeamSetup);
            CompetitiveModeManager.Singleton().SetTeams(_teamA, _teamB);
            ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
        }
        _teamSetupScreen.SetupScreen(_teamA, _teamB);
    }
}
