/*
 * Base MonoBehaviour that registers up to two network-layer instances, one per display, and
 * receives calls tagged with the SOLBEZOCall attribute. Awake files each instance into one of two
 * static slots by its serialized display type and then raises OnNetworkLayerSpawned. Doubleton
 * reads those slots, and DestroyNetworkLayer tears both down. Nearly every handler is a thin
 * virtual forwarder: it passes its arguments to the screen flow state machine, a UI screen or a
 * gameplay state looked up with Doubleton(_displayType), or to a device-wide Singleton manager. So
 * _displayType decides which of the two component sets a call reaches. Some handlers act on the
 * primary display alone, and some check for a missing target while others assume it exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Abstract, so it is used through subclasses. Every handler is virtual, so a subclass can replace
/// any single forwarding step without touching the static slot bookkeeping.
/// </summary>
public abstract class SOLBEZONetworkLayer : MonoBehaviour
{
  /// <summary>
  /// Starts as an empty delegate, so Awake can invoke it without a null check even when nothing has
  /// subscribed. Subscribers should add with += so the no-op stays harmless.
  /// </summary>
  public static Action<SOLBEZONetworkLayer> OnNetworkLayerSpawned = delegate (SOLBEZONetworkLayer a) { };

  [SerializeField]
  protected SOLBEZODisplayType _displayType;

  /// <summary>
  /// Static, so it is shared by every subclass. A later Primary instance reaching Awake overwrites
  /// an earlier one without destroying it.
  /// </summary>
  private static SOLBEZONetworkLayer _doubletonPrimary = null;

  /// <summary>
  /// Filled by any instance whose display type is not Primary. Like the primary slot, it holds the
  /// last one to run Awake.
  /// </summary>
  private static SOLBEZONetworkLayer _doubletonSecondary = null;

  #region Public Properties

  /// <summary>
  /// Published value of the display type your game object is linked to. The GameObject to which the instance of the SOLBEZO is attached should have a unique tag for its display type, where the first instance of the SOLBEZO has the Primary tag, and the second instance of the SOLBEZO has the Secondary tag.
  /// </summary>
  public SOLBEZODisplayType displayType
  {
    get
    {
      return _displayType;
    }
  }

  #endregion

  #region Public Functions

  /// <summary>
  /// Registers the instance before raising OnNetworkLayerSpawned. A subscriber that calls Doubleton
  /// from inside the event therefore already gets this instance back.
  /// </summary>
  protected virtual void Awake()
  {
    // don't DontDestroyOnLoad because we might want multiple network layers at a time

    if (_displayType == SOLBEZODisplayType.Primary)
    {
      _doubletonPrimary = this;
    }
    else
    {
      _doubletonSecondary = this;
    }

    // we close the loading screen in the UIManager after we call scene load on the first scene, where we create the SOLBEZO. we have to wait until the SOLBEZO prefabs are spawned before we can close the UIManager
    OnNetworkLayerSpawned(this);
  }

  /// <summary>
  /// Static teardown for both slots. Each slot is null-checked, so calling this with nothing
  /// registered, or calling it twice, does nothing. The slots are nulled right after Destroy is
  /// requested, so Doubleton returns null at once even though Unity removes the objects later in
  /// the frame.
  /// </summary>
  public static void DestroyNetworkLayer()
  {
    // NOTE: it would also be nice to have a ConnectionSessionExited referencing the deadListeners, but that's not easy to hook into. Even if we did have this, the added complexity wouldn't be worth it
    if (_doubletonPrimary != null)
    {
      Destroy(_doubletonPrimary.gameObject);
      _doubletonPrimary = null;
    }
    if (_doubletonSecondary != null)
    {
      Destroy(_doubletonSecondary.gameObject);
      _doubletonSecondary = null;
    }
  }

  /// <summary>
  /// Doubleton implementation that retrieves the Primary instance if myDisplayType = 0 and the secondary instance if myDisplayType = 1
  /// </summary>
  public static SOLBEZONetworkLayer Doubleton(SOLBEZODisplayType myDisplayType)
  {
    // Returns null before the matching Awake has run or after DestroyNetworkLayer. Any display
    // type other than Primary maps to the secondary slot, mirroring Awake.
    return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendAppVersion(string appVersion)
  {
    // The reconstruction popup for this display must exist here, since the lookup result is used
    // without a null check.
    ScreenFlowStateReconstructionPopup.Doubleton(_displayType).ReceiveOtherDeviceAppVersion(appVersion);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallDeterminePermission(NetworkedAction action)
  {
    // The five conflict handlers from here down pass this display type plus the action to
    // NetworkedConflictHelper. The permission and receipt logic lives in that helper, not here.
    NetworkedConflictHelper.DeterminePermission(_displayType, action);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallReceivePermissionFromOtherDevice(NetworkedAction action, bool allowAction)
  {
    NetworkedConflictHelper.ReceivePermissionFromOtherDevice(_displayType, action, allowAction);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendReceiptOfAction(NetworkedAction action)
  {
    NetworkedConflictHelper.SendReceiptOfAction(_displayType, action);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallActionReceivedByOtherDevice(NetworkedAction action)
  {
    NetworkedConflictHelper.ActionReceivedByOtherDevice(_displayType, action);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallReenableInteractivity()
  {
    NetworkedConflictHelper.ReenableInteractivity(_displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPopGameState()
  {
    // Pops whatever state is on top of this display's stack, with no check of its type. Compare
    // the popup-specific pops further down, which check the top state first.
    ScreenFlowStateMachine.Doubleton(_displayType).PopState();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStatePauseMenuFeedback()
  {
    // Each push builds a new state object, so two of these calls stack two separate feedback
    // states.
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateOtherDeviceInPause());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStateOtherDeviceInNativePopup(bool animateIn, string textToShow)
  {
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateOtherDeviceInNativeDialoguePopup(animateIn, textToShow));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPopGameStateOtherDeviceInNativePopup()
  {
    // The popup lookup runs twice. A missing popup makes the call a no-op instead of an error.
    if (UIOtherDeviceInNativeDialoguePopup.Doubleton(_displayType) != null)
    {
      UIOtherDeviceInNativeDialoguePopup.Doubleton(_displayType).ClosePopup();
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushFeedbackRequestPopup()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateFeedbackRequestPopup(false));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallCloseFeedbackRequestPopup(bool acceptedReminder)
  {
    // The lookup is kept in a local, so the null check and the close use the same instance.
    ScreenFlowStateFeedbackRequestPopup otherDevicePopup = ScreenFlowStateFeedbackRequestPopup.Doubleton(_displayType);
    if (otherDevicePopup != null)
    {
      otherDevicePopup.CloseGuesserPopup(acceptedReminder);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPauseTutorialVideo()
  {
    ScreenFlowStateVideoPlayerPopup.PauseVideo(_displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendPauseTutorialVideoReceipt()
  {
    ScreenFlowStateVideoPlayerPopup.HandlePauseVideoReceipt(_displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallClosePauseMenuFeedback()
  {
    (ScreenFlowStateMachine.Doubleton(_displayType).GetState() as ScreenFlowStateOtherDeviceInPause).ClosePopup();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(float gameplayTimer)
  {
    // If the paused popup is open, it closes with the sent timer value. If not, the timer is still
    // applied to the guessing state when one exists. For example, a value of 42.5 arriving after
    // the pause screen is already gone still sets the guesser timer to 42.5.
    if (GameplayGuessingPausedState.Doubleton(_displayType) != null)
    {
      GameplayGuessingPausedState.Doubleton(_displayType).CloseGuesserPausedPopup(gameplayTimer);
    }
    else
    {
      Debug.Log("Guesser Paused state wasn't even open");
      if (GameplayGuessingState.Doubleton(_displayType) != null)
      {
        GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(gameplayTimer);
      }
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateVideoPlayerFeedbackPopup());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStateVideoPlayerPopup()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateVideoPlayerPopup(false));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushPurchaseFeedbackPopup()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateOtherDeviceInPurchase());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateTyperGameplay()
  {
    // The gameplay, select and results handlers use SetStateFromNetworkCall rather than PushState,
    // unlike the popup and feedback handlers, which push on top of the current state.
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateTyperGameplay());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateGuesserGameplay()
  {
    // The lead-in stinger starts before the state change, on whichever display receives the call.
    AudioManager.Singleton().nonGameplay.PlayGameplayLeadInStinger();
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateGuesserGameplay());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStatePackSelect()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStatePackSelect());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateResultsScreen()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateResults());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateStickerPlacement()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateStickerPlacement());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStatePlayerSelectFeedback(bool transitionToGameplay)
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStatePlayerSelectFeedback(transitionToGameplay));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetAddingNewPlayer(bool addingNewPlayer)
  {
    // The player-data handlers do not take a display type. They all go through the single static
    // PlayerDataNetworkRelay instance.
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SetAddingNewPlayer(addingNewPlayer);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetRetakingPlayerPhoto(bool retakingPlayerPhoto)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SetRetakingPlayerPhoto(retakingPlayerPhoto);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCurrentPlayerPhotoRetaken(bool retaken)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SetCurrentPlayerPhotoRetaken(retaken);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetActivePlayer(GameMode gameMode, int activePlayerID)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SetActivePlayer(gameMode, activePlayerID);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSelectPlayerTemporarily(GameMode gameMode, int playerID)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SelectPlayerTemporarily(gameMode, playerID);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStatePlayerSelect()
  {
    // The target state depends on this display's deviceRole, as resolved by
    // ScreenFlowStateHelper.GetPlayerSelectState. Each role can therefore land on its own player
    // select screen from the same call.
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(ScreenFlowStateHelper.GetPlayerSelectState(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSaveRoundEndData()
  {
    UIGameplayScreen.Doubleton(_displayType).SaveRoundEndData();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallGameplayFinished()
  {
    // Ends up at the same role-based player select state as SOLBEZOCallSetGameStatePlayerSelect,
    // but plays the post-gameplay audio transition first.
    AudioManager.Singleton().nonGameplay.PostGameplayTransition();
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(ScreenFlowStateHelper.GetPlayerSelectState(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendPackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
  {
    bool isValid = true;

    // NOTE: we only do this for actions that teh Typer can actually invoke. because if the Guesser is first into pack select, and the Typer joins later, it should ignore any Guesser actions when joining.
    bool isTyperInvokableAction = action == PackSelectAction.PackSelectScrolled;
    if (isTyperInvokableAction && PackSelectSyncingManager.Doubleton(_displayType) == null)
    {
      isValid = false;
    }

    if (isValid)
    {
      // Non-scroll actions skip the existence check and go straight to the syncing manager for
      // this display.
      PackSelectSyncingManager.Doubleton(_displayType).ProcessRemotePackSelectAction(action, trackedValues);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallBouncePackInfoPopup()
  {
    if (UIPackInfoPopup.Doubleton(_displayType) != null)
    {
      // Skipped when no pack info popup exists for this display. The bounce is requested with
      // true.
      UIPackInfoPopup.Doubleton(_displayType).BouncePackArt(true);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(PackSelectPushNotificationSlideout.State state, bool animate)
  {
    // The slideout is changed only if one exists for this display, so the call is harmless on
    // screens without it.
    if (PackSelectPushNotificationSlideout.Doubleton(_displayType) != null)
    {
      PackSelectPushNotificationSlideout.Doubleton(_displayType).ChangeState(state, animate);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPlayerSelectOtherScreenTransitionComplete()
  {
    // A null screen is logged and the call is then ignored.
    if (UIPlayerSelectScreen.Doubleton(_displayType) == null)
    {
      Debug.Log("SOLBEZOCallPlayerSelectOtherScreenTransitionComplete() UIPlayerSelectScreen.Doubleton() is null");
      return;
    }
    UIPlayerSelectScreen.Doubleton(_displayType).OtherScreenTransitionComplete();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTransitionToPlayerMenu()
  {
    // The guesser transition handlers use Singleton, not Doubleton, so they ignore _displayType.
    // Whichever display receives the call, the same guesser player select screen moves to a
    // freshly built state.
    UIGuesserPlayerSelectScreen.Singleton().TransitionTo(new GuesserPlayerMenuState());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTransitionToConfirmPlayer()
  {
    UIGuesserPlayerSelectScreen.Singleton().TransitionTo(new GuesserConfirmPlayerState());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTransitionToRetakePhoto()
  {
    UIGuesserPlayerSelectScreen.Singleton().TransitionTo(new GuesserRetakePhotoState());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTransitionToNewPhoto()
  {
    UIGuesserPlayerSelectScreen.Singleton().TransitionTo(new GuesserNewPhotoState());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTransitionToConfirmPhoto()
  {
    UIGuesserPlayerSelectScreen.Singleton().TransitionTo(new GuesserConfirmPhotoState());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallEndRound()
  {
    // primary display only because the RoundResolutionHandler is only on the primary Typer.
    if (displayType == SOLBEZODisplayType.Primary)
    {
      // Reconstruction data is set before the analytics and difficulty steps, and saved last. The
      // saved data therefore already reflects the end of gameplay.
      ReconstructionAbstractionHelper.SetReconstructionDataForEndOfGameplay(ModeManager.Singleton().currentMode);

      // The role check reads the Primary state machine directly. Analytics and the difficulty
      // manager's RoundComplete run only when that role is Input.
      if (ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Input)
      {
        UITyperGameplayScreen.Doubleton(_displayType).SendRoundFinishedAnalyticsData(true);
        DifficultyManager.Singleton().RoundComplete(true);
      }

      ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendGuesserRoundFinishedAnalyticsData(bool manualRoundQuit, string packName, int packID, int score, int phrasesSkipped, bool isRandomPack)
  {
    UIGuesserGameplayScreen.Doubleton(_displayType).SendGuesserRoundFinishedAnalyticsData(manualRoundQuit, packName, packID, score, phrasesSkipped, isRandomPack);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetActiveTriviaCache(int packID, bool isRandomPack)
  {
    // The trivia cache is reloaded only when none is active or the active pack differs. For
    // example, a repeat call for pack 12 while 12 is active skips the reload, but the pack ID and
    // random flag are still written for reconstruction either way.
    if (TriviaCacheManager.Singleton().activeTriviaPack == null || TriviaCacheManager.Singleton().activeTriviaPack.packID != packID)
    {
      TriviaCacheManager.Singleton().SetActiveTriviaCache(packID, isRandomPack);
    }
    ReconstructionAbstractionHelper.SetPackID(ModeManager.Singleton().currentMode, packID);
    ReconstructionAbstractionHelper.SetIsRandomPack(ModeManager.Singleton().currentMode, isRandomPack);
  }

  /// <summary>
  /// Tagged like the others despite lacking the prefix. The button sound is played for this
  /// instance's display.
  /// </summary>
  [SOLBEZOCall]
  public virtual void PlayPackSelectedSound()
  {
    AudioManager.Singleton().nonGameplay.ButtonPress(ButtonSound.PlayPack, _displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPullTriviaPackEntry(int entryID, bool cacheGuesserCurrentPhraseData)
  {
    // Compares the instance to the primary slot, not to _displayType, so only the registered
    // primary marks entries as seen. With active entry 7, an incoming 7 is just logged, while an
    // incoming 8, or any ID when no entry is active, is marked seen.
    if (_doubletonPrimary == this)
    {
      if (TriviaCacheManager.Singleton().activeTriviaPackEntry != null)
      {
        if (TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID != entryID)
        {
          TriviaCacheManager.Singleton().MarkTriviaEntryAsSeen(entryID);
        }
        else
        {
          Debug.Log("Entry ID " + entryID + " is already the active phrase on this device.");
        }
      }
      else
      {
        TriviaCacheManager.Singleton().MarkTriviaEntryAsSeen(entryID);
      }
    }
    // Phrase caching is independent of the primary check above. It runs on any display with a
    // guesser gameplay screen when the flag is set.
    if (cacheGuesserCurrentPhraseData && UIGuesserGameplayScreen.Doubleton(_displayType) != null)
    {
      UIGuesserGameplayScreen.Doubleton(_displayType).CacheCurrentPhraseData();
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallStartOtherDeviceRoundScore(int roundScore, int totalScore)
  {
    if (_displayType == SOLBEZODisplayType.Primary)
    {
      // Only the Primary display writes the round and total scores, into the active player of the
      // current mode. The player data is used without a null check.
      PlayerData playerData = PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode);
      playerData.SetRoundScore(roundScore);
      playerData.SetTotalScore(totalScore);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallShowGuesserTriviaPackEntryInfo()
  {
    UIGuesserGameplayScreen.Doubleton(_displayType).ShowCurrentTriviaPackEntryInfo();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameplayState(string stateTypeString)
  {
    // The gameplay state arrives as a string and is resolved by the screen's
    // SetGameplayState_ByString.
    UIGameplayScreen.Doubleton(_displayType).SetGameplayState_ByString(stateTypeString);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallStateChangeReceived()
  {
    // Lets this display's state machine finish a state change it sent earlier, via
    // SenderLateSetStateAfterTransition.
    ScreenFlowStateMachine.Doubleton(_displayType).SenderLateSetStateAfterTransition();
  }

  [SOLBEZOCall]
  // Typer has a preparatory button they must click before starting the game? This begins outro sting animations etc.
  public virtual void SOLBEZOCallStartEndingTransition()
  {
    UIManager.Doubleton(_displayType).StartEndingTransition();
  }

  #region START ROUND

  [SOLBEZOCall]
  /// <summary>
  /// Guesser has finished preparatory phase and is beginning phrase phase. reveal phrase categories, play sting, start animation
  /// </summary>
  public virtual void SOLBEZOCallGuesserGameplayIntroEnterCountdown()
  {
    GameplayGuessingIntroState.Doubleton(_displayType).EnterCountdown();
  }

  [SOLBEZOCall]
  /// <summary>
  /// Guesser has queued gameplay. show category, timer.
  /// </summary>
  public virtual void SOLBEZOCallGuesserGameplayIntroGameplayCallout()
  {
    GameplayGuessingIntroState.Doubleton(_displayType).GameplayCallout();
  }

  [SOLBEZOCall]
  /// <summary>
  /// Guesser has finished playing guessing music and is showing fail screen.
  /// </summary>
  public virtual void SOLBEZOCallGuesserGameplayOutroShowScore()
  {
    GameplayGuessingOutroState.Doubleton(_displayType).ShowScore();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallBounceGuesserGameplayIntroTimer(int counterIndex)
  {
    // counterIndex selects which intro timer count bounces. No null check is made on the intro
    // state.
    GameplayGuessingIntroState.Doubleton(_displayType).BounceIntroTimer(counterIndex);
  }

  /// <summary>
  /// Guesser's timer should be set on transition - may be a corrective response to overcompensation for network latency.
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGuesserGameplayTimer(float timerValue, bool reconstructing)
  {
    // Missing guessing state makes this a no-op. With reconstructing set, the warnings matching
    // the timer value are also rebuilt, so a reconnect at 25 seconds can restore warnings that
    // already fired.
    if (GameplayGuessingState.Doubleton(_displayType) != null)
    {
      GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(timerValue);
      if (reconstructing)
      {
        GameplayGuessingState.Doubleton(_displayType).ReconstructTimerWarnings(timerValue);
      }
    }
  }

  /// <summary>
  /// Guesser's timer should be set on regular tic. When guesser has not synced to this tick within endRoundLeniency seconds, they should invoke GiveUpGuessing().
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSyncGameplayTimerToGuesser(float timerValue)
  {
    if (GameplayGuessingState.Doubleton(_displayType) != null)
    {
      // Records the last synced time without changing the running timer, unlike
      // SOLBEZOCallSetGuesserGameplayTimer.
      GameplayGuessingState.Doubleton(_displayType).SetLastSyncedGameplayTime(timerValue);
    }
  }

  /// <summary>
  /// don't set anything in this - just confirm the receipt so SOLBEZOCallSyncGameplayTimerToGuesser can handle locking it all up again
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallAcknowledgeTimerSetOverNetwork(float timerValue)
  {
    if (GameplayTypingState.Doubleton(_displayType) != null)
    {
      // Counterpart on the typing side: the same last-synced value is stored on
      // GameplayTypingState when one exists for this display.
      GameplayTypingState.Doubleton(_displayType).SetLastSyncedGameplayTime(timerValue);
    }
  }

  /// <summary>
  /// deprecated over regular timer tic - but necessary to not double-increment guesser timer animation warnings
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallShowGuesserSixtySecondsWarning(float timerValue)
  {
    // The three warning handlers set the timer from the sent value and then show the warning. None
    // of them checks for a missing guessing state.
    GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(timerValue);
    GameplayGuessingState.Doubleton(_displayType).ShowSixtySecondsWarning();
  }

  /// <summary>
  /// deprecated over regular timer tic - but necessary to not double-increment guesser timer animation warnings
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallShowGuesserThirtySecondsWarning(float timerValue)
  {
    GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(timerValue);
    GameplayGuessingState.Doubleton(_displayType).ShowThirtySecondsWarning();
  }

  /// <summary>
  /// deprecated over regular timer tic - but necessary to not double-increment guesser timer animation warnings
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallShowGuesserTenSecondsWarning(float timerValue)
  {
    GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(timerValue);
    GameplayGuessingState.Doubleton(_displayType).ShowTenSecondsWarning();
  }

  #endregion


  // EMOJI
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendGuesserEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
  {
    // The network struct is turned back into an EmojiDatabaseEntry here. The final false marks a
    // live emoji, while the reconstruction variant below passes true.
    UIGuesserGameplayScreen.Doubleton(displayType).DisplayEmoji(new EmojiDatabaseEntry(emojiDatabaseEntry_NetworkStruct), emojiDisplayID, false);
  }

  // EMOJI
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendGuesserReconstructionEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
  {
    UIGuesserGameplayScreen.Doubleton(displayType).DisplayEmoji(new EmojiDatabaseEntry(emojiDatabaseEntry_NetworkStruct), emojiDisplayID, true);
  }

  // EMOJI
  [SOLBEZOCall]
  public virtual void SOLBEZOCallDestroyGuesserEmoji(int displayID)
  {
    // Removal is by the same display ID that was used when the emoji was shown.
    UIGuesserGameplayScreen.Doubleton(displayType).DestroyEmoji(displayID);
  }

  // EMOJI
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendFillerEmojiToGuesser(EmojiDatabaseEntry_NetworkStruct[] fillerEmoji, float timeLeft)
  {
    // this is redundant, but the more consistent/reliable the sync between the two devices, the better. This overwrites the stashed reconstruction emoji 1 sec after the GameplayTypingState is created.
    ReconstructionAbstractionHelper.SetGameplayFillerEmoji(ModeManager.Singleton().currentMode, fillerEmoji, timeLeft);

    // The time left is also fed to the guessing state as the last synced time, so this message
    // doubles as a timer sync when that state exists.
    if (GameplayGuessingState.Doubleton(_displayType) != null)
    {
      GameplayGuessingState.Doubleton(_displayType).SetLastSyncedGameplayTime(timeLeft);
    }
  }

  #region TRIVIA ENTRY RESOLUTION

  [SOLBEZOCall]
  // For guesser: timerFraction is used to update what the guesser's timerVal is.
  public virtual void SOLBEZOCallResolveTriviaPackEntry(bool scored, int nextPackID, int nextPackEntryID, int newScore, int newPhrasesSkipped, float timeLeft, bool isRandomPack)
  {
    // Passes every resolution value through unchanged. The screen applies the score, skip count,
    // next pack entry and time left.
    UIGuesserGameplayScreen.Doubleton(displayType).ResolveTriviaPackEntry(scored, nextPackID, nextPackEntryID, newScore, newPhrasesSkipped, timeLeft, isRandomPack);
  }

  // primarily used for reconstruction - the guesser doesn't always know the new score or the new number of phrases skipped.
  [SOLBEZOCall]
  public virtual void SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(int newScore, int phrasesSkipped)
  {
    UIGuesserGameplayScreen.Doubleton(displayType).UpdateScoreAndPhrasesSkippedFromReconstruction(newScore, phrasesSkipped);
  }

  #endregion


  #region RECONSTRUCTION

  /// <summary>
  /// This is compiled on the Typer, not by the peer, but it's necessary that the peer has it before beginning reconstruction
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSyncReconstructionDeviceInfo(SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo)
  {
    // Device info is handed to this display's reconstruction popup, which must exist.
    ScreenFlowStateReconstructionPopup.Doubleton(_displayType).ReceiveReconstructionOtherDeviceInfo(deviceInfo);
  }

	[SOLBEZOCall]
	public virtual void SOLBEZOCallSendCasualReconstructionData(CasualModeReconstructionData.NetworkStruct data, bool initiatedConnection, string gameID, bool gameIDIsFresh, string connectionID, bool shouldShowWeltafenBanner)
	{
		ScreenFlowStateReconstructionPopup.Doubleton(_displayType).ReceiveOtherDeviceCasualReconstructionData(data, initiatedConnection, gameID, gameIDIsFresh, connectionID, shouldShowWeltafenBanner);
	}

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendCompetitiveReconstructionData(CompetitiveModeData.NetworkStruct data)
  {
		// The network struct is wrapped into a new CompetitiveModeData before the popup receives
		// it.
		ScreenFlowStateReconstructionPopup.Doubleton(_displayType).ReceiveOtherDeviceCompetitiveData(new CompetitiveModeData(data));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendGroupLastTimeModifiedBinary(GameMode gameMode, long timeModifiedBinary)
  {
    // The modification time travels as a long binary value, alongside its game mode.
    ScreenFlowStateReconstructionPopup.Doubleton(_displayType).ReceiveOtherDeviceLastTimeGroupModifiedBinary(gameMode, timeModifiedBinary);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendFinalReconstructionReadyConfirmation()
  {
    ScreenFlowStateReconstructionPopup.Doubleton(_displayType).ReceiveOtherDeviceReadyConfirmation();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPrepToReceivePlayerData(GameMode gameMode)
  {
    // The player transfer handlers act on the device-wide PlayerDataManager and ignore display
    // type, except HandleAllPlayerDataReceived.
    PlayerDataManager.Singleton().PrepToReceivePlayerData(gameMode);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendInvidiualPlayerData(PlayerData_NetworkStruct playerData, float connectionPercent)
  {
    // connectionPercent travels with each player record, so progress is reported per player.
    PlayerDataManager.Singleton().AddTransferringPlayerData(playerData, connectionPercent);
  }

  /// <summary>
  /// end of image transfer, straggling chunk
  /// </summary>
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendIndividualPlayerPhotoChunk(int position, int length, byte[] chunk)
  {
    // Photo chunks carry their byte position and length, so the manager can place each chunk
    // within the image.
    PlayerDataManager.Singleton().GetIndividualPlayerPhotoChunk(position, length, chunk);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallReadyToReceiveNextPlayer()
  {
    // Makes this device send its next player, so the transfer advances one player per incoming
    // call.
    PlayerDataManager.Singleton().SendNextPlayerData();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallAllPlayerDataSent()
  {
    // The Typer will have the complete player list at this point, and knows when it's safe to close all players. 
    PlayerDataManager.Singleton().HandleAllPlayerDataReceived(_displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendPlayerDataReceived(GameMode gameMode)
  {
    ScreenFlowStateReconstructionPopup.Doubleton(_displayType).PlayerDataReceivedByOtherDevice(gameMode);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallReadyForNextTriviaPackEntry()
  {
    // tell type ui to remove phrase on submit for typer
    UITyperGameplayScreen.Doubleton(displayType).GuesserResolvePhraseComplete();
  }

  [SOLBEZOCall]
  // port over test mode settings changes to other device. I don't feel like the Disconnection Popup is the right place to have this - so whatever, I'm putting this here
  // NOTE: We only do this on the primary display
  public virtual void SOLBEZOCallSyncSyncGameplayTestModeSettings(GameplayTestMode gameplayTestMode, bool[] includedSteps)
  {
    // Acts only on the Primary display in debug mode. Changes are gathered into one flag, so a
    // call that changes both the test mode and the steps still regenerates the cache once.
    if (_displayType == SOLBEZODisplayType.Primary && DebugConfig.IsDebugMode())
    {
      bool contentInCacheChanged = false;
	    if (DebugConfig.Singleton().GetGameplayTestMode() != gameplayTestMode)
	    {
		    DebugConfig.Singleton().SetGameplayTestMode(gameplayTestMode);
        contentInCacheChanged = true;
	    }
      if (DebugConfig.Singleton().GetIncludedProcessStepsArray() != includedSteps)
      {
        DebugConfig.Singleton().SetIncludedProcessStepsArray(includedSteps);
        contentInCacheChanged = true;
      }
      if (contentInCacheChanged)
      {
        ContentTestCacheManager.Singleton().GenerateFreshCache();
      }
    }
  }

  [SOLBEZOCall]
  // port over test mode settings changes to other device. I don't feel like the Disconnection Popup is the right place to have this - so whatever, I'm putting this here
  // NOTE: We only do this on the primary display
  public virtual void SOLBEZOCallSyncPlayableWorkingContentSettings(bool playableWorkingContent, bool[] includedSteps)
  {
    // Same pattern as the test mode sync, but a change triggers VerifyAllCacheContent on the
    // trivia cache instead of regenerating the content test cache.
    if (_displayType == SOLBEZODisplayType.Primary && DebugConfig.IsDebugMode())
    {
      bool contentInCacheChanged = false;
      if (DebugConfig.Singleton().GetPlayableWorkingContent() != playableWorkingContent)
      {
        DebugConfig.Singleton().SetPlayableWorkingContent(playableWorkingContent);
        contentInCacheChanged = true;
      }
      if (DebugConfig.Singleton().GetIncludedProcessStepsArray() != includedSteps)
      {
        DebugConfig.Singleton().SetIncludedProcessStepsArray(includedSteps);
        contentInCacheChanged = true;
      }
      if (contentInCacheChanged)
      {
        TriviaCacheManager.Singleton().VerifyAllCacheContent();
      }
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSendReceiptOfImage()
  {
    // Goes to the single typer player select screen's photo container, whatever this display is.
    UITyperPlayerSelectScreen.Singleton().takePhotoContainer.ImageReceived();
  }
  
  #region SMALL PHOTOS
  [SOLBEZOCall]
  public virtual void SOLBEZOCallCreateTempPlayer(GameMode gameMode, int playerID)
  {
    // Creates the temp player on this device for the given mode and ID.
    PlayerDataManager.Singleton().CreateTempPlayerFromOtherDevice(gameMode, playerID);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPrepareForNewChunkedImage(int width, int height)
  {
    // Sets up the expected image size before any chunks are received.
    ImageCompressionHelper.Singleton().PrepareForNewChunkedImage(width, height);
  }

  /// <summary>
  /// channel 2 call
  /// </summary>
  [SOLBEZOCall(2)]
  public virtual void SOLBEZOCallSendImageTimeTaken(long timeTakenBinary)
  {
    // this has to be assigned first every time because it resets the image data every time a photo is taken.
    PlayerDataManager.Singleton().ReceiveImageTimeTaken(timeTakenBinary);
  }

  /// <summary>
  /// Tagged with 2 like the other image calls, which marks it as a channel 2 call.
  /// </summary>
  [SOLBEZOCall(2)]
  /// <summary>
  /// channel 2 call
  /// </summary>
  public virtual void SOLBEZOCallSendImageChunk(int position, int length, byte[] chunk)
  {
    // Large image chunks go to PlayerDataManager with their position and length.
    PlayerDataManager.Singleton().ReceiveImageChunk(position, length, chunk);
  }

  [SOLBEZOCall(2)]
  /// <summary>
  /// channel 2 call
  /// </summary>
  public virtual void SOLBEZOCallSendSmallImageChunk(int position, int length, byte[] chunk)
  {
    // Small image chunks go to the guesser player select screen's photo container instead of
    // PlayerDataManager.
    UIGuesserPlayerSelectScreen.Singleton().takePhotoContainer.GetSmallImageChunk(position, length, chunk);
  }
  #endregion
  #endregion
  #region PLAYER SELECT
  [SOLBEZOCall]
  public virtual void SOLBEZOCallConfirmNewPlayer(GameMode gameMode, bool isActive)
  {
    // The confirm, save, clear and serialize handlers below forward directly to the static relay,
    // with no display type.
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.ConfirmNewPlayer(gameMode, isActive);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSaveRetakenPhoto(bool setActive)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SaveRetakenPhoto(setActive);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallClearAllPlayers(GameMode gameMode, bool manualResetWhileConnected)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.ClearAllPlayers(gameMode, manualResetWhileConnected);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallClearTempPlayerData()
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.ClearTempPlayerData();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSerializeActivePlayer(GameMode gameMode)
  {
    PlayerData_NetworkRelay.PlayerDataNetworkRelay.SerializeActivePlayer(gameMode);
  }

  #endregion
  #region RESULTS SCREEN
  [SOLBEZOCall]
  public virtual void SOLBEZOCallIncrementStickerRewardProgressBar(int roundScore, int tierScore, float incrementTime)
  {
    // The results screen handlers forward the sent values to this display's UIResultsScreen, which
    // must exist.
    UIResultsScreen.Doubleton(displayType).ReceiveProgressBarNetworkUpdate(roundScore, tierScore, incrementTime);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPlayProgressBarRewardAnimation()
  {
    UIResultsScreen.Doubleton(displayType).ReceivePlayRewardAnimationOverNetwork();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPlayGetRewardAnimation()
  {
    UIResultsScreen.Doubleton(displayType).ReceiveGetRewardTriggerOverNetwork();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallRevealStickerRewards(int[] stickerIDs, int rewardListID)
  {
    UIResultsScreen.Doubleton(displayType).ReceiveRevealStickersOverNetwork(stickerIDs, rewardListID);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallRewardSelected(int selectedButtonIndex, int selectedStickerID, int newRewardTierIndex)
  {
    // Carries the chosen button, sticker and new tier index so both results screens can apply the
    // same choice.
    UIResultsScreen.Doubleton(displayType).ReceiveRewardSelectedOverNetwork(selectedButtonIndex, selectedStickerID, newRewardTierIndex);
  }
  #endregion
  #region SETTINGS
  [SOLBEZOCall]
  public virtual void SetMusicEnabled(bool value)
  {
    // The settings handlers apply to device-wide managers and ignore _displayType. GiphyManager is
    // reached through a property, not a method.
    AudioManager.Singleton().music.SetMusicEnabled(value);
  }

  [SOLBEZOCall]
  public virtual void SetSfxEnabled(bool value)
  {
    AudioManager.Singleton().SetSfxEnabled(value);
  }

  [SOLBEZOCall]
  public virtual void SetGiphyEnabled(bool value)
  {
    GiphyManager.Singleton.SetGiphyEnabled(value);
  }
  #endregion
  #region MODES
  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStateChooseModePopup()
  {
    // Pushes a new choose-mode popup onto this display's stack.
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateChooseModePopup());
  }

  [SOLBEZOCall]
  // only Typer can reset the mode while connected
  public virtual void SOLBEZOCallResetMode()
  {
    // ResetMode receives the display type, so the mode manager can tell which display asked.
    ModeManager.Singleton().ResetMode(_displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateTyperTeamSetup(TeamId teamIdA, TeamId teamIdB)
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateTyperTeamSetup(teamIdA, teamIdB));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateGuesserTeamSetup(TeamId teamIdA, TeamId teamIdB)
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateGuesserTeamSetup(teamIdA, teamIdB));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallChangeTeamChoice(bool isTeamA, TeamId teamId)
  {
    UIGuesserTeamSetupScreen.Doubleton(_displayType).ChangeTeamChoice(isTeamA, teamId);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetTeams(TeamId teamIdA, TeamId teamIdB)
  {
    // Runs on any display, unlike SOLBEZOCallConfirmTeamOrderAndSetToNextScreen, which sets teams
    // only off the Secondary display.
    CompetitiveModeManager.Singleton().SetTeams(teamIdA, teamIdB);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallDoWheelSequence()
  {
    UIGuesserTeamSetupScreen.Doubleton(_displayType).DoWheelSequence();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallConfirmTeamOrderAndSetToNextScreen(TeamId teamIdA, TeamId teamIdB)
  {
    // Skipped on the Secondary display. The teams are stored, PassThePhone is cached as the
    // reconstruction screen and the current mode is saved, in that order.
    if (_displayType != SOLBEZODisplayType.Secondary)
    {
      CompetitiveModeManager.Singleton().SetTeams(teamIdA, teamIdB);
      CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.PassThePhone);
      ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStatePassPhone(TeamId teamId)
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStatePassPhone(teamId));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCurrentTeamRoundScore(int score)
  {
    CompetitiveModeManager.Singleton().SetCurrentTeamRoundScore(score);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCurrenTeamIndex(TeamIndex teamIndex)
  {
    CompetitiveModeManager.Singleton().SetCurrentTeamIndex(teamIndex);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCurrentRoundIndex(int roundIndex)
  {
    CompetitiveModeManager.Singleton().SetCurrentRoundIndex(roundIndex);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetWhoseTurnToChoosePack(TeamIndex teamIndex)
  {
    CompetitiveModeManager.Singleton().SetWhoseTurnToChoosePack(teamIndex);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetMatchScores(CompetitiveModeScoreData matchScores)
  {
    CompetitiveModeManager.Singleton().SetMatchScores(matchScores);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallResetCompetitiveModeData()
  {
    CompetitiveModeManager.Singleton().ResetCompetitiveModeData();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateRoundOver()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateRoundOver());
  }
  
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStatePlayAgain()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStatePlayAgain());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCurrentMode(GameMode mode)
  {
    ModeManager.Singleton().SetCurrentMode(mode);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateWatchOtherScreen()
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateWatchOtherScreen());
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStateModeSplash(GameMode mode)
  {
    ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStateModeSplash(mode));
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallDoReconstructionCompetitiveMode()
  {
    // A new reconstruction helper is built per call, using this display's device role and display
    // type.
    new ReconstructionHelper_CompetitiveMode().DoReconstruction(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole, _displayType);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(CompetitiveModeScreen screen)
  {
    // Caches the screen and saves only off the Secondary display, so one write per device pair
    // comes from the Primary.
    if (_displayType != SOLBEZODisplayType.Secondary)
    {
      CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(screen);
      ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetCasualModeReconstructionScreen(CasualModeReconstructionScreen screen)
  {
    if (_displayType != SOLBEZODisplayType.Secondary)
    {
      // Like the competitive variant this skips the Secondary display, but it does not save to
      // disk.
      CasualModeReconstructionManager.Singleton().SetReconstructionScreen(screen);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetRoundEndData(CompetitiveModeScoreData matchScores, int currentRoundIndex, TeamIndex whoseTurnToChoosePack, CompetitiveModeScreen nextScreen)
  {
    // Scores and round data are applied before the save, so the saved state includes this round's
    // end.
    CompetitiveModeManager.Singleton().SetRoundEndData(matchScores, currentRoundIndex, whoseTurnToChoosePack, nextScreen);
    ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameOverData(CompetitiveModeScoreData matchScores, CompetitiveModeScreen nextScreen)
  {
    // As with round end data, the game over data is stored before the save.
    CompetitiveModeManager.Singleton().SetGameOverData(matchScores, nextScreen);
    ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
  }
  #endregion

  #region MONETIZATION
  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetGameStatePassPurchaseSuccessful()
  {
    // Sets the purchase-successful state only if it is not already the current state. A repeated
    // call while it is showing does nothing.
    ScreenFlowStatePassPurchaseSuccessfulGuesser purchaseSuccessfulScreen = ScreenFlowStateMachine.Doubleton(_displayType).GetState() as ScreenFlowStatePassPurchaseSuccessfulGuesser;
    if (purchaseSuccessfulScreen == null)
    {
      ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(new ScreenFlowStatePassPurchaseSuccessfulGuesser());
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput()
  {
    // Activates input on this display's typer purchase screen, which must exist.
    UIPassPurchaseSuccessfulTyper.Doubleton(_displayType).ActivateInput();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSyncPassInfo(PassType passType, long purchaseDateBinary)
  {
    // primary typing device is the source of truth for this data via the PassManager.
    PassManager.Singleton().SetOtherDevicePassInfo(passType, purchaseDateBinary);
  }

  [SOLBEZOCall]
  // inform the Guesser that the Typer is displaying the Weltafen Promo Banner
  public virtual void SOLBEZOCallSyncWeltafenBannerEnabledOnTyper(bool showWeltafenBanner)
  {
    // going to let the reconstruction data pass this through so that the Guesser is told on load
    VersusHelpers.SetTyperShowingWeltafenBanner(showWeltafenBanner);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen()
  {
    // NOTE: passing it through via SOLBEZO and via reconstruction due to the popup vs. the loading screen, which does overlap on this screen.
    PassManager.Singleton().SetShowUnlockedPacksPopupOnEnterPackSelectScreen(true, false);
    ReconstructionAbstractionHelper.SetShouldShowAllPacksUnlockedPopup(ModeManager.Singleton().currentMode, true);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTriggerEmojiLauncher(int launcherIndex)
  {
    // The launcher index picks which emoji launcher fires on this display's guesser purchase
    // screen.
    UIPassPurchaseSuccessfulGuesser.Doubleton(displayType).TriggerEmojiLauncher(launcherIndex);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSpawnBalloon(int balloonFillerIndex, Vector2 balloonPos, int balloonSpriteIndex, int secretEmojiSpriteIndex)
  {
    // Position and sprite indices are sent, so both displays spawn the same balloon.
    UIPackSelectScreen.Doubleton(displayType).monetizationUI.SpawnBalloon(balloonFillerIndex, balloonPos, balloonSpriteIndex, secretEmojiSpriteIndex);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallTapBalloon(int balloonFillerIndex, int balloonIndex)
  {
    // A balloon is addressed by its filler index and balloon index.
    UIPackSelectScreen.Doubleton(displayType).monetizationUI.TapBalloon(balloonFillerIndex, balloonIndex);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStateUnlockedPackSelect()
  {
    // After pushing the popup, the reconstruction flag that would show it again on reload is
    // cleared.
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateUnlockedPackSelectPopup());
    ReconstructionAbstractionHelper.SetShouldShowAllPacksUnlockedPopup(ModeManager.Singleton().currentMode, false);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPopGameStateUnlockedPackSelect()
  {
    // Pops only when the top state is this popup. If something else sits on top, nothing is
    // popped, so an unrelated screen is not removed.
    ScreenFlowStateUnlockedPackSelectPopup unlockedPackSelectPopupScreen = ScreenFlowStateMachine.Doubleton(_displayType).GetState() as ScreenFlowStateUnlockedPackSelectPopup;
    if (unlockedPackSelectPopupScreen != null)
    {
      ScreenFlowStateMachine.Doubleton(_displayType).PopState();
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPushGameStatePassExpirationPopup()
  {
    // Pushes only when no pass expiration popup is anywhere in the stack, so repeated calls do not
    // stack duplicates.
    if (!ScreenFlowStateMachine.Doubleton(_displayType).ScreenIsInStack<ScreenFlowStatePassExpirationPopup>())
    {
      ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStatePassExpirationPopup());
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPopGameStatePassExpirationPopup()
  {
    // Same guard as the unlocked pack popup: the pop happens only when the expiration popup is the
    // top state.
    ScreenFlowStatePassExpirationPopup passExpirationPopupScreen = ScreenFlowStateMachine.Doubleton(_displayType).GetState() as ScreenFlowStatePassExpirationPopup;
    if (passExpirationPopupScreen != null)
    {
      ScreenFlowStateMachine.Doubleton(_displayType).PopState();
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallOpenLinkToAppStorePage()
  {
    // Runs on the receiving device. No display type is involved.
    AppStoreHelper.OpenLinkToAppStorePage();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetupPassPurchaseStore(bool isStoreAvailable)
  {
    // Skipped when there is no pack select screen for this display. Otherwise the purchase buttons
    // are set up and the store-unavailable object is shown exactly when the store is not
    // available.
    if (UIPackSelectScreen.Doubleton(_displayType) != null)
    {
      UIPackSelectScreen.Doubleton(_displayType).monetizationUI.passPurchaseButtons.Init(_displayType, isStoreAvailable);
      UIPackSelectScreen.Doubleton(_displayType).monetizationUI.StoreUnavailableObject.SetActive(!isStoreAvailable);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSetPassPurchaseButtonsText(string threeDayText, string thirtyDayText, string lifetimeText)
  {
    if (UIPackSelectScreen.Doubleton(_displayType) != null)
    {
      // Sets the three button labels when the pack select screen exists, otherwise does nothing.
      UIPackSelectScreen.Doubleton(_displayType).monetizationUI.passPurchaseButtons.SetPassPurchaseButtonsText(threeDayText, thirtyDayText, lifetimeText);
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallHidePassPurchaseButtonsText()
  {
    // No null check, unlike the two store handlers above, so the pack select screen must exist.
    UIPackSelectScreen.Doubleton(_displayType).monetizationUI.passPurchaseButtons.HidePassPurchaseButtonsText();
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallShowVersusChallengeAcceptedPopup(VsGuesserPopupData popupData)
  {
    // Each call pushes a new accepted popup built from the sent data, so several can be stacked.
    ScreenFlowStateVersusChallengeAcceptedPopup versusChallengeAcceptedScreen = new ScreenFlowStateVersusChallengeAcceptedPopup(popupData);
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(versusChallengeAcceptedScreen);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallHideVersusChallengeAcceptedPopup()
  {
    // Screens are walked from top to bottom, and the first one not already outroing starts its
    // outro, then the loop stops. With two stacked popups where the top is already outroing, the
    // lower one outros. An empty list does nothing.
    List<ScreenFlowStateVersusChallengeAcceptedPopup> screensToProcess = ScreenFlowStateMachine.Doubleton(_displayType).GetAllScreensOfTypeFromTopToBottom<ScreenFlowStateVersusChallengeAcceptedPopup>();
    for (int i = 0; i < screensToProcess.Count; i++)
    {
      if (!screensToProcess[i].Outroing())
      {
        screensToProcess[i].DoOutroAnimation();
        break;
      }
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallShowVersusChallengeWonPopup(VsGuesserPopupData popupData)
  {
    ScreenFlowStateVersusChallengeWonPopup versusChallengeWonScreen = new ScreenFlowStateVersusChallengeWonPopup(popupData);
    ScreenFlowStateMachine.Doubleton(_displayType).PushState(versusChallengeWonScreen);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallHideVersusChallengeWonPopup()
  {
    // Same top-down, one-per-call outro rule as the accepted popup, applied to challenge-won
    // popups.
    List<ScreenFlowStateVersusChallengeWonPopup> screensToProcess = ScreenFlowStateMachine.Doubleton(_displayType).GetAllScreensOfTypeFromTopToBottom<ScreenFlowStateVersusChallengeWonPopup>();
    for (int i = 0; i < screensToProcess.Count; i++)
    {
      if (!screensToProcess[i].Outroing())
      {
        screensToProcess[i].DoOutroAnimation();
        break;
      }
    }
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallPrecacheVersusPrizeImages(VsGuesserPopupData popupData)
  {
    // Only precaches the prize images. Nothing is pushed onto any display.
    VersusHelpers.PrecachePrizeImages(popupData);
  }

  [SOLBEZOCall]
  public virtual void SOLBEZOCallSyncPackUnlocks(int[] unlockedPackIds)
  {
    // The sent pack IDs are passed to the availability manager's UnlockBonusPacks, with no display
    // type.
    PackAvailabilityManager.Singleton().UnlockBonusPacks(unlockedPackIds);
  }
  #endregion
  #endregion
}
