public class ScreenFlowStateVideoPlayerFeedbackPopup : ScreenFlowStatePopup
{
   protected UIVideoPlayerFeedbackPopup _uiVideoPlayerFeedbackPopup;

   public ScreenFlowStateVideoPlayerFeedbackPopup()
   {
   }

   public override void Enter()
   {
      //this is a popup screen go-between. Check and see if it's the base class that's being constructed to eliminate
      //most-derived classes from running this code
      if(GetType() == typeof(ScreenFlowStateVideoPlayerFeedbackPopup))
      {
         _managedScreen = _managedPopup = _uiVideoPlayerFeedbackPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIVideoPlayerFeedbackPopup>();
      }

      base.Enter();
   }

   protected override void HandlePopupClosed()
   {
      base.HandlePopupClosed();

      // The other device is only told to pop its state while the network layer is active.
      if(SOLBEZO.IsNetworkLayerActive())
      {
         SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameState();
      }
   }

   public void HandlePauseVideoReceipt()
   {
      _uiVideoPlayerFeedbackPopup.HandlePauseVideoReceipt();
   }
}
