/// <summary>
/// Popup state for the unlocked pack select screen; on close, the base close handling runs first
/// and the network layer is then told to pop the unlocked pack select game state.
/// </summary>
public class ScreenFlowStateUnlockedPackSelectPopup : ScreenFlowStatePopup
{
   protected UIUnlockedPackSelectPopup _unlockedPackSelectPopup;

   public ScreenFlowStateUnlockedPackSelectPopup()
   {
   }

   public override void Enter()
   {
      _managedScreen = _managedPopup = _unlockedPackSelectPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIUnlockedPackSelectPopup>();

      base.Enter();
   }

   protected override void HandlePopupClosed()
   {
      base.HandlePopupClosed();

      SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameStateUnlockedPackSelect();
   }

}
