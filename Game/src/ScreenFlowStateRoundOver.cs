/*
 * Shows the round-over screen in a given competitive round-over state, RoundOver by default,
 * caches RoundOver as the competitive screen and saves mode data to disk where possible.
 */
using UnityEngine;

public class ScreenFlowStateRoundOver : ScreenFlowState
{
   protected CompetitiveRoundOverState _state;
   protected UIRoundOverScreen _roundOverScreen;

   public ScreenFlowStateRoundOver()
   {
      _state = CompetitiveRoundOverState.RoundOver;
   }

   public ScreenFlowStateRoundOver(CompetitiveRoundOverState state)
   {
      _state = state;
   }

   public override void Enter()
   {
      _managedScreen = _roundOverScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIRoundOverScreen>();
      _roundOverScreen.SetReconstructionState(_state);

      base.Enter();

      CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.RoundOver);

      ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

      //save the reconstruction screen
      if(_displayType == SOLBEZODisplayType.Primary)
      {
         SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(CompetitiveModeScreen.RoundOver);
      }
   }
}
