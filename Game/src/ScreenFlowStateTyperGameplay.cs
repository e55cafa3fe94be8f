/// <summary>
/// Runs the typer gameplay screen, resuming from reconstruction data passed as an object or as its
/// network struct (converted here), or starting fresh from null. The finished event and the
/// competitive forfeit event both lead to the same handler. In casual mode the network game state
/// is set before this state is replaced with results, and the feedback request popup is pushed over
/// the results. In other modes CompetitiveModeGameplayFinished saves round-end data and sets
/// savedRoundEndData, which Enter resets to false. It asks the network layer to save the data too
/// only without a local secondary display, and then hands off to CompetitiveModeScreenFlowHelper.
/// </summary>
public class ScreenFlowStateTyperGameplay : ScreenFlowState
{
   protected GameplayReconstructionData _reconstructionData;

   protected UITyperGameplayScreen _typerGameplayScreen;
   
   protected bool _savedRoundEndData;

   public ScreenFlowStateTyperGameplay()
   {
      _reconstructionData = null;
   }

   public ScreenFlowStateTyperGameplay(GameplayReconstructionData reconstructionData)
   {
      _reconstructionData = reconstructionData;
   }

   public ScreenFlowStateTyperGameplay(GameplayReconstructionData.NetworkStruct reconstructionData)
   {
      _reconstructionData = new GameplayReconstructionData(reconstructionData);
   }

   public bool savedRoundEndData
   {
      get
      {
         return _savedRoundEndData;
      }
   }

   public override void Enter()
   {
      _managedScreen = _typerGameplayScreen = UIManager.Doubleton(_displayType).SpawnScreen<UITyperGameplayScreen>();
      _typerGameplayScreen.SetGameplayReconstructionData(_reconstructionData);
      _savedRoundEndData = false;

      base.Enter();

      _typerGameplayScreen.OnGameplayFinished += HandleGameplayFinished;
      _typerGameplayScreen.OnCompetitiveModeRoundForfeit += HandleGameplayFinished;
   }

   public override void Exit()
   {
      _typerGameplayScreen.OnGameplayFinished -= HandleGameplayFinished;
      _typerGameplayScreen.OnCompetitiveModeRoundForfeit -= HandleGameplayFinished;

      base.Exit();
   }

   /// <summary>
   /// Counts the round and sends analytics for both outcomes. Casual goes on to the round's
   /// results and competitive hands off to the mode's flow helper.
   /// </summary>
   protected void HandleGameplayFinished()
   {
      _typerGameplayScreen.SendRoundFinishedAnalyticsData(false);
      GlobalDataManager.Singleton().IncrementRoundsPlayed();

      if(ModeManager.Singleton().currentMode == GameMode.Casual)
      {
         SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStateResultsScreen();

         ScreenFlowStateMachine.Doubleton(_displayType).SetState(new ScreenFlowStateResults());

         // Enough rounds this session bring up the feedback request over the results.
         if(FeedbackRequestChecker.NeedsFeedbackRequestPopup(_displayType))
         {
            ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateFeedbackRequestPopup(true));
         }
      }
      else
      {
         CompetitiveModeGameplayFinished();
      }
   }

   protected void CompetitiveModeGameplayFinished()
   {
      _typerGameplayScreen.SaveRoundEndData();
      _savedRoundEndData = true;

      if(SOLBEZO.HasLocalSecondaryDisplay() == false)
      {
         SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSaveRoundEndData();
      }

      CompetitiveModeScreenFlowHelper.FinishedGameplay(_displayType);
   }
}
