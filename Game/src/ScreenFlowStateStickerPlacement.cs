/// <summary>
/// Shows the sticker placement screen. Its next-screen event switches this display to the player
/// select state for its device role and then tells the network layer, the reverse of the order used
/// by ScreenFlowStateResults.
/// </summary>
public class ScreenFlowStateStickerPlacement : ScreenFlowState
{
   protected UIStickerPlacementScreen _stickerPlacementScreen;

   public override void Enter()
   {
      _managedScreen = _stickerPlacementScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIStickerPlacementScreen>();
      _stickerPlacementScreen.OnNextScreen += HandleAdvanceButtonPressed;

      base.Enter();		
   }

   public override void Exit()
   {
      _stickerPlacementScreen.OnNextScreen -= HandleAdvanceButtonPressed;

      base.Exit();
   }

   protected void HandleAdvanceButtonPressed()
   {
      screenFlowStateMachine.SetState(ScreenFlowStateHelper.GetPlayerSelectState(screenFlowStateMachine.deviceRole));
      SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePlayerSelect();
   }
}
