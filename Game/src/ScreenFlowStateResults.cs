/// <summary>
/// Shows the results screen and routes its two buttons. Each handler first tells the network layer
/// the new game state, then replaces this state with either sticker placement or the player select
/// state that ScreenFlowStateHelper picks for the machine's device role. Handlers are attached in
/// Enter and removed in Exit.
/// </summary>
public class ScreenFlowStateResults : ScreenFlowState
{

   protected UIResultsScreen _resultsScreen;

   public override void Enter()
   {
      _managedScreen = _resultsScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIResultsScreen>();
      _resultsScreen.OnGoToStickerPlacement += HandleGoToStickerPlacement;
      _resultsScreen.OnGoToPlayerSelect += HandleGoToPlayerSelect;

      base.Enter();		
   }

   public override void Exit()
   {
      _resultsScreen.OnGoToStickerPlacement -= HandleGoToStickerPlacement;
      _resultsScreen.OnGoToPlayerSelect -= HandleGoToPlayerSelect;

      base.Exit();
   }

   protected void HandleGoToStickerPlacement()
   {
      SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStateStickerPlacement();
      screenFlowStateMachine.SetState(new ScreenFlowStateStickerPlacement());
   }

   protected void HandleGoToPlayerSelect()
   {
      SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePlayerSelect();
      screenFlowStateMachine.SetState(ScreenFlowStateHelper.GetPlayerSelectState(screenFlowStateMachine.deviceRole));
   }
}
