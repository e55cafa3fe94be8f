/// <summary>
/// Shows team setup for two given teams. After the base Enter it caches TeamSetup as the
/// competitive screen and sets the teams in CompetitiveModeManager before attempting the disk save,
/// and only then fills the screen.
/// </summary>
public class ScreenFlowStateTyperTeamSetup : ScreenFlowState
{
   protected UITyperTeamSetupScreen _teamSetupScreen;

   protected TeamId _teamA;
   protected TeamId _teamB;

   public ScreenFlowStateTyperTeamSetup(TeamId teamA, TeamId teamB)
   {
      _teamA = teamA;
      _teamB = teamB;
   }

   public override void Enter()
   {
      _managedScreen = _teamSetupScreen = UIManager.Doubleton(_displayType).SpawnScreen<UITyperTeamSetupScreen>();

      base.Enter();

      CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.TeamSetup);
      CompetitiveModeManager.Singleton().SetTeams(_teamA, _teamB);

      ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

      _teamSetupScreen.SetupScreen(_teamA, _teamB);
   }
}
