/*
 * Drives the typing side of a round. Each keyboard tap or backspace is shown locally, sent through
 * the network layer and recorded for reconstruction, and the skip and scored buttons resolve the
 * current trivia phrase. Entering the screen hooks every button and container event, registers the
 * instance in the static slot for its display type and starts the state machine in a syncing
 * state; exiting unhooks the same events. Per-phrase timers advance in UpdateScreen and feed
 * analytics when a phrase resolves. A resolve only finishes after both the typer and guesser sides
 * report completion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITyperGameplayScreen : UIGameplayScreen
    {
#region inspectorvars

        [Header("References")]
        public PauseMenuOpenButton menuButton;
        [SerializeField] protected TypingIntroContainer _typingIntroContainer;
        [SerializeField] protected TyperTopBar _topBar;
        [SerializeField] protected TyperPhraseInfoContainer _phraseInfoContainer;
        [SerializeField] protected ResolveButtonsContainer _resolveButtonsContainer;
        [SerializeField] protected ResolvePhraseSequence _resolvePhraseSequence;
        [SerializeField] protected BackspaceButton _backspaceButton;
        [SerializeField] protected EmojiDisplayBackground _emojiDisplayBackground; 
        [SerializeField] protected EmojiKeyboardGrid _emojiKeyboardGrid;
        [SerializeField] protected TypingOutroContainer _typingOutroContainer;
        [SerializeField] protected EmojiSkinSelector _emojiSkinSelector;

#endregion
#region logicvars

        public System.Action OnGameplayFinished = () => { };
        public System.Action OnCompetitiveModeRoundForfeit = () => { };

        /// <summary>
        /// True while the current phrase's emoji were restored from reconstruction data; it goes to
        /// analytics and is cleared by ResetPhraseAnalytics.
        /// </summary>
        protected bool _phraseCameFromReconstruction = false;
        /// <summary>
        /// Cleared for each phrase in NextTriviaPackEntry, so every phrase has its own first tap.
        /// </summary>
        protected bool _firstTriviaPackEntryEmojiTyped = false;
        /// <summary>
        /// Nothing in this class resets this one, so the intro container hears about a first emoji
        /// only once per screen instance.
        /// </summary>
        protected bool _firstEmojiTypedInRound = false;
        protected bool _firstPhraseResolved = false;
        /// <summary>
        /// Both resolve flags must be true before ResolveAnimationFinished runs;
        /// CheckResolvePhraseCompletions clears them together.
        /// </summary>
        protected bool _typerResolvePhraseComplete = false;
        protected bool _guesserResolvePhraseComplete = false;
        /// <summary>
        /// Counting starts in EnableResolveButtons, so phrase time runs only while the resolve
        /// buttons are open, not during the resolve animation.
        /// </summary>
        protected bool _countingTimeSpentOnCurrentPhrase = false;
        protected float _timeSpentOnCurrentPhrase = 0;
        /// <summary>
        /// Runs from entry and again after each typer-side resolve. Its value at the first tap is
        /// copied into _timeToFirstEmojiOnCurrentPhrase; for example, a first tap 3.2 s after
        /// counting began records 3.2.
        /// </summary>
        protected bool _countingTimeSpentWithoutTypingEmoji = false;
        protected float _timeSpentWithoutTypingEmoji = 0;
        protected float _timeToFirstEmojiOnCurrentPhrase = 0;
        /// <summary>
        /// Counts accepted emoji taps and backspaces that removed an emoji; taps rejected at the
        /// cap are not counted.
        /// </summary>
        protected int _numActionsTakenOnCurrentPhrase = 0;

        public TypingIntroContainer typingIntroContainer { get { return _typingIntroContainer; } }
        public TyperTopBar topBar { get { return _topBar; } }
        public TyperPhraseInfoContainer phraseInfoContainer { get { return _phraseInfoContainer; } }
        public ResolveButtonsContainer resolveButtonsContainer { get { return _resolveButtonsContainer; } }
        public ResolvePhraseSequence resolvePhraseSequence { get { return _resolvePhraseSequence; } }
        public BackspaceButton backspaceButton { get { return _backspaceButton; } }
        public EmojiKeyboardGrid emojiKeyboardGrid { get { return _emojiKeyboardGrid; } }
        public TypingOutroContainer typingOutroContainer { get { return _typingOutroContainer; } }
        public EmojiSkinSelector emojiSkinSelector { get { return _emojiSkinSelector; } }

        /// <summary>
        /// One registered instance per display type, written in EnterScreen and read through
        /// Doubleton; the last screen entered for a type wins.
        /// </summary>
        private static UITyperGameplayScreen _doubletonPrimary;
        private static UITyperGameplayScreen _doubletonSecondary;

#endregion

        public UITyperGameplayScreen() : base() { }

#region boilerplate

        public override void EnterScreen(ScreenFlowState screenFlowState)
        {
            base.EnterScreen(screenFlowState);

            // Registers this instance before anything else, so code reached during setup can
            // already find it through Doubleton.
            if (_displayType == SOLBEZODisplayType.Primary)
            {
                _doubletonPrimary = this;
            }
            else
            {
                _doubletonSecondary = this;
            }

            // Switches the grid to horizontal only when configured; otherwise it keeps its
            // serialized axis.
            if (GeneralConfig.Singleton().horizontalKeyboard)
            {
                _emojiKeyboardGrid.startAxis = GridLayoutGroup.Axis.Horizontal;
            }

            _emojiKeyboardGrid.SetDisplayType(_displayType);
            _typingIntroContainer.SetDisplayType(_displayType);
            _resolvePhraseSequence.Init(_displayType);

            _emojiDisplayBackground.Init();
            _backspaceButton.Init();

            _resolveButtonsContainer.Enter();
            // These += subscriptions must be matched by the -= in ExitScreen; otherwise a screen
            // that is entered again would run each handler twice per press.
            _resolveButtonsContainer.skipButton.OnQuitButtonPressed += HandleQuitButtonPressed;
            _resolveButtonsContainer.skipButton.OnButtonPressed += HandleSkipButtonPressed;
            _resolveButtonsContainer.scoredButton.OnButtonPressed += HandleScoredButtonPressed;

            _backspaceButton.OnBackspaceFired += HandleBackspaceButtonPressed;
            _emojiDisplayContainer.OnReachedFirstEmoji += HandleEmojiDisplayReachedFirstEmoji;
            _emojiDisplayContainer.OnReachedZeroEmojis += HandleEmojiDisplayReachedZeroEmojis;
            _emojiKeyboardGrid.OnKeyboardButtonPressed += HandleKeyboardButtonPressed;
            // Releasing a skin variant uses the same handler as a keyboard tap, so it obeys the
            // same cap and is sent and recorded the same way.
            _emojiSkinSelector.emojiSkinGridContainer.OnEmojiSkinButtonReleased += HandleKeyboardButtonPressed;

            _deviceRole = SOLBEZODeviceRole.Input;

            InitializeScoreDisplay();
            HideTriviaPackEntryInfo();

            // Starts the no-emoji timer on entry. For the first phrase, the value sent to
            // analytics is replaced at resolve time by DifficultyManager's firstEmojiTimer.
            _countingTimeSpentWithoutTypingEmoji = true;

            // The state machine starts last, once every reference and handler is ready.
            _gameplayStateMachine.SetState(new GameplaySyncingState(this));
        }

        public override void ExitScreen()
        {
            if (_displayType == SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
            {
                _doubletonPrimary = null;
            }
            else
            {
                _doubletonSecondary = null;
            }

            // Removes the same handlers EnterScreen added, before the base teardown runs.
            _resolveButtonsContainer.skipButton.OnQuitButtonPressed -= HandleQuitButtonPressed;
            _resolveButtonsContainer.skipButton.OnButtonPressed -= HandleSkipButtonPressed;
            _resolveButtonsContainer.scoredButton.OnButtonPressed -= HandleScoredButtonPressed;
            _resolveButtonsContainer.Exit();
            _backspaceButton.OnBackspaceFired -= HandleBackspaceButtonPressed;
            _emojiDisplayContainer.OnReachedFirstEmoji -= HandleEmojiDisplayReachedFirstEmoji;
            _emojiDisplayContainer.OnReachedZeroEmojis -= HandleEmojiDisplayReachedZeroEmojis;
            _emojiKeyboardGrid.OnKeyboardButtonPressed -= HandleKeyboardButtonPressed;
            _emojiSkinSelector.emojiSkinGridContainer.OnEmojiSkinButtonReleased -= HandleKeyboardButtonPressed;

            base.ExitScreen();
        }

        public override void DisableScreen()
        {
            base.DisableScreen();
            // Pushes a paused state on top of the current one instead of replacing it with
            // SetState.
            _gameplayStateMachine.PushState(new GameplayTyperPausedState());
        }

        public override void UpdateScreen(float deltaTime)
        {
            base.UpdateScreen(deltaTime);
            _resolveButtonsContainer.UpdateContainer(deltaTime);
            _topBar.gameplayCallout.UpdateCallout(deltaTime);
            _backspaceButton.UpdateButton(deltaTime);

            // Both timers add deltaTime only while their flags are set; for example, three frames
            // of 0.016 s add 0.048 s.
            if (_countingTimeSpentOnCurrentPhrase)
            {
                _timeSpentOnCurrentPhrase += deltaTime;
            }

            if (_countingTimeSpentWithoutTypingEmoji)
            {
                _timeSpentWithoutTypingEmoji += deltaTime;
            }
        }

        /// <summary>
        /// Base states are tried first. The three typing states are then accepted, the guessing
        /// states are refused on this screen, and any other name is logged as unknown. Names are
        /// compared with Type.ToString(), which gives the full type name.
        /// </summary>
        public override bool SetGameplayState_ByString(string stateTypeString)
        {
            if (base.SetGameplayState_ByString(stateTypeString))
            {
                return true;
            }

            if (stateTypeString == typeof(GameplayTypingIntroState).ToString())
            {
                _gameplayStateMachine.SetState(new GameplayTypingIntroState(this));
                return true;
            }

            if (stateTypeString == typeof(GameplayTypingState).ToString())
            {
                _gameplayStateMachine.SetState(new GameplayTypingState(this));
                return true;
            }

            if (stateTypeString == typeof(GameplayTypingOutroState).ToString())
            {
                _gameplayStateMachine.SetState(new GameplayTypingOutroState(this));
                return true;
            }

            if (stateTypeString == typeof(GameplayGuessingState).ToString() || stateTypeString == typeof(GameplayGuessingIntroState).ToString())
            {
                Debug.LogError(stateTypeString.ToString() + " is not allowed on the Typer UI!");
                return false;
            }

            Debug.LogError(stateTypeString.ToString() + " is not a recognized GameplayState!");
            return false;
        }

#endregion

#region inputstuff

        protected void HandleKeyboardButtonPressed(EmojiDatabaseEntry emojiDatabaseEntry)
        {
            // A tap is accepted only while the shown count is below maximumTypedEmoji. With a cap
            // of 8, a tap at 7 adds the eighth emoji, and a tap at 8 makes the backspace button
            // bounce.
            if (_emojiDisplayContainer.GetEmojiGridEntryCount() < TyperScreenConfig.Singleton().maximumTypedEmoji)
            {
                // The new local entry's displayID is sent with the emoji, so a later backspace can
                // name the same entry over the network.
                EmojiDisplayGridEntry sendingEmojiDisplayGridEntry = _emojiDisplayContainer.InstantiateEmoji(emojiDatabaseEntry, true);
                EmojiDatabaseEntry_NetworkStruct transferEmojiDatabaseEntry = new EmojiDatabaseEntry_NetworkStruct(emojiDatabaseEntry);
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendGuesserEmoji(transferEmojiDatabaseEntry, sendingEmojiDisplayGridEntry.displayID);
                // Also appended to the reconstruction list, stamped with the last synced time
                // left, so the phrase's emoji can be replayed in SetupReconstructedEmoji.
                ReconstructionAbstractionHelper.AddEmojiToList(ModeManager.Singleton().currentMode, transferEmojiDatabaseEntry, GetLastSyncedTimeLeftInRound());

                _numActionsTakenOnCurrentPhrase++;

                // Runs only on the first accepted tap of a phrase: it notifies the resolve buttons
                // and difficulty and captures the time without typing.
                if (!_firstTriviaPackEntryEmojiTyped)
                {
                    _firstTriviaPackEntryEmojiTyped = true;
                    _resolveButtonsContainer.FirstKeyboardButtonPressed();
                    DifficultyManager.Singleton().OnEmojiTap();

                    _timeToFirstEmojiOnCurrentPhrase = _timeSpentWithoutTypingEmoji;

                    if (!_firstEmojiTypedInRound)
                    {
                        _firstEmojiTypedInRound = true;
                        _typingIntroContainer.FirstEmojiTyped();
                    }
                }

                // Runs on every accepted tap, unlike the first-tap block above.
                _resolveButtonsContainer.skipButton.EmojiChanged();
            }
            else
            {
                _backspaceButton.Bounce();
            }
        }
#endregion

        /// <summary>
        /// Refreshes the local score display, then sends the restored score and skip count over the
        /// network.
        /// </summary>
        public void UpdateScoreFromReconstruction()
        {
            UpdateScoreDisplay();
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(GetRoundScore(), GetPhrasesSkipped());
        }

        /// <summary>
        /// Replays the stored emoji in order, creating each one locally and sending it with its new
        /// displayID. Unlike a live tap, it neither appends to the reconstruction list nor counts
        /// actions.
        /// </summary>
        public void SetupReconstructedEmoji()
        {
            _phraseCameFromReconstruction = true;
            List<EmojiDatabaseEntry> emojisUsed = _reconstructionData.emojisUsed;

            for (int i = 0; i < emojisUsed.Count; i++)
            {
                EmojiDisplayGridEntry sendingEmojiDisplayGridEntry = emojiDisplayContainer.InstantiateEmoji(emojisUsed[i], true);
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendGuesserReconstructionEmoji(new EmojiDatabaseEntry_NetworkStruct(emojisUsed[i]), sendingEmojiDisplayGridEntry.displayID);
            }
        }

        public void StoreFillerKeyboardEmojisForReconstruction()
        {
            // Stores the keyboard's filler emoji only when no reconstruction data is loaded, so a
            // reconstructed set is kept as is.
            if (_reconstructionData == null)
            {
                ReconstructionAbstractionHelper.SetGameplayFillerEmoji(ModeManager.Singleton().currentMode, _emojiKeyboardGrid.GetCurrentFillerEmojis(), GetLastSyncedTimeLeftInRound());
            }
        }

        public override void ResolveAnimationStarted()
        {
            base.ResolveAnimationStarted();
            _resolveButtonsContainer.ResolveAnimationStarted();
        }

        /// <summary>
        /// Unloads queued emoji assets, then reopens the resolve buttons, which also restarts the
        /// per-phrase timer.
        /// </summary>
        public override void ResolveAnimationFinished()
        {
            base.ResolveAnimationFinished();
            EmojiDatabase.Singleton().UnloadEmojisInUnloadingQueue();
            EnableResolveButtons();
        }

        public void EnableResolveButtons()
        {
            _resolveButtonsContainer.SetResolveButtonsGroupInteractable(true);
            _countingTimeSpentOnCurrentPhrase = true;
        }

        protected void NextTriviaPackEntry(bool scored)
        {
            // Reads the details of the phrase being resolved for analytics before
            // GetNextTriviaEntry is called below.
            string entryString = TriviaCacheManager.Singleton().activeTriviaPackEntry.wordPhrase;
            int entryDifficulty = TriviaCacheManager.Singleton().activeTriviaPackEntry.difficulty;
            string triviaPackName = TriviaCacheManager.Singleton().activeTriviaPack.packName;
            int triviaPackID = TriviaCacheManager.Singleton().activeTriviaPack.packID;
            int entryID = TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID;
            bool activePackWasRandom = TriviaCacheManager.Singleton().activeTriviaCacheIsRandom;
            AnalyticsManager.Singleton().PhraseResolved(scored, entryString, entryDifficulty, triviaPackName, triviaPackID, entryID, _timeSpentOnCurrentPhrase, _timeToFirstEmojiOnCurrentPhrase, _numActionsTakenOnCurrentPhrase, _phraseCameFromReconstruction, activePackWasRandom);
            // Clears the per-phrase counters and stops both timers. Phrase time restarts in
            // EnableResolveButtons, and the no-emoji timer restarts in TyperResolvePhraseComplete.
            ResetPhraseAnalytics();

            _firstTriviaPackEntryEmojiTyped = false;
            ReconstructionAbstractionHelper.ResetReconstructionEmoji(ModeManager.Singleton().currentMode, GetLastSyncedTimeLeftInRound());

            // Starts the resolve phase here and in the buttons container before the next entry is
            // fetched and the resolve sequence plays.
            ResolveAnimationStarted();
            TriviaPackEntry nextEntry = TriviaCacheManager.Singleton().GetNextTriviaEntry();
            // Records the ID of the fetched entry for reconstruction, stamped with the last synced
            // time left.
            ReconstructionAbstractionHelper.SetGameplayLastWordEntryID(ModeManager.Singleton().currentMode, nextEntry.entryID, GetLastSyncedTimeLeftInRound());
            
            _resolvePhraseSequence.ResolvePhrase(scored);
            ShowCurrentTriviaPackEntryInfo();
        }

        protected void ResetPhraseAnalytics()
        {
            _timeSpentOnCurrentPhrase = 0;
            _numActionsTakenOnCurrentPhrase = 0;
            _countingTimeSpentOnCurrentPhrase = false;
            _countingTimeSpentWithoutTypingEmoji = false;
            _timeSpentWithoutTypingEmoji = 0;
            _timeToFirstEmojiOnCurrentPhrase = 0;
            _phraseCameFromReconstruction = false;
        }

        /// <summary>
        /// Only the first resolved phrase replaces the measured time to the first emoji with
        /// DifficultyManager's firstEmojiTimer. It runs before NextTriviaPackEntry sends analytics,
        /// so that phrase reports the configured value.
        /// </summary>
        protected void SetFirstPhraseFirstEmojiTimerIfNecessary()
        {
            if (!_firstPhraseResolved)
            {
                _firstPhraseResolved = true;
                _timeToFirstEmojiOnCurrentPhrase = DifficultyManager.Singleton().firstEmojiTimer;
            }
        }
#region logicbuttons

        protected void HandleSkipButtonPressed()
        {
            // The skip count goes up before the network message below, so the values sent already
            // include this press.
            SetPhrasesSkipped(GetPhrasesSkipped() + 1);
            SetFirstPhraseFirstEmojiTimerIfNecessary();
            DifficultyManager.Singleton().OnPhraseEnded(true);
            NextTriviaPackEntry(false);

            // Sent after NextTriviaPackEntry, reading the trivia manager's active pack and entry
            // at that point.
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallResolveTriviaPackEntry(false, TriviaCacheManager.Singleton().activeTriviaPack.packID, TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID, GetRoundScore(), GetPhrasesSkipped(), GetTimeLeftInRound(), TriviaCacheManager.Singleton().activeTriviaCacheIsRandom);
        }

        protected void HandleQuitButtonPressed()
        {
            // Hands the quit to the typing state registered for this screen's display type.
            GameplayTypingState.Doubleton(_gameplayStateMachine.displayType).QuitGameplay();
        }

        public void SendRoundFinishedAnalyticsData(bool manualRoundQuit)
        {
            string guesserString = SOLBEZODeviceRole.Input.ToString();
            var triviaPackName = TriviaCacheManager.Singleton().activeTriviaPack.packName;
            int triviaPackID = TriviaCacheManager.Singleton().activeTriviaPack.packID;
            bool activePackWasRandom = TriviaCacheManager.Singleton().activeTriviaCacheIsRandom;
            AnalyticsManager.Singleton().RoundFinished(_displayType, manualRoundQuit, guesserString, triviaPackName, triviaPackID, GetRoundScore(), GetPhrasesSkipped(), activePackWasRandom);

            // Sends the same round result to the AppsFlyer helper as to the analytics manager.
            AppsFlyerEventHelper.RoundFinishedEvent(manualRoundQuit, guesserString, triviaPackName, triviaPackID, GetRoundScore(), GetPhrasesSkipped());

            // Sends the same round data over the network layer as well.
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendGuesserRoundFinishedAnalyticsData(manualRoundQuit, triviaPackName, triviaPackID, GetRoundScore(), GetPhrasesSkipped(), activePackWasRandom);
        }

        public void CompetitiveModeForfeitRound()
        {
            OnCompetitiveModeRoundForfeit();
        }

        protected void HandleScoredButtonPressed()
        {
            // A score of 0 before the increment means this is the first scored phrase, so the top
            // bar is told only once per round.
            if (GetRoundScore() == 0)
            {
                _topBar.FirstPhraseScored();
            }

            // The score is incremented before the network message, so the score sent already
            // includes this phrase.
            SetRoundScore(GetRoundScore() + 1);
            SetFirstPhraseFirstEmojiTimerIfNecessary();
            DifficultyManager.Singleton().OnPhraseEnded(false);
            NextTriviaPackEntry(true);

            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallResolveTriviaPackEntry(true, TriviaCacheManager.Singleton().activeTriviaPack.packID, TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID, GetRoundScore(), GetPhrasesSkipped(), GetTimeLeftInRound(), TriviaCacheManager.Singleton().activeTriviaCacheIsRandom);
        }

        protected void HandleBackspaceButtonPressed()
        {
            // Does nothing when no emoji is shown.
            EmojiDisplayGridEntry lastEntry = _emojiDisplayContainer.GetLastEmojiGridEntry();

            if (lastEntry != null)
            {
                // Removes the newest entry locally, over the network by its displayID, and from
                // the end of the reconstruction list, so all three stay in the same order.
                _emojiDisplayContainer.DestroyEmojiWithID(lastEntry.displayID, true);
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallDestroyGuesserEmoji(lastEntry.displayID);
                ReconstructionAbstractionHelper.RemoveEmojiFromEndOfList(ModeManager.Singleton().currentMode, GetLastSyncedTimeLeftInRound());

                _numActionsTakenOnCurrentPhrase++;
                _resolveButtonsContainer.skipButton.EmojiChanged();
            }
        }

        /// <summary>
        /// Returns the typing state's live timer when one is registered for this display type;
        /// otherwise it falls back to the full configured round length.
        /// </summary>
        protected float GetTimeLeftInRound()
        {
            if (GameplayTypingState.Doubleton(_displayType) != null)
            {
                return GameplayTypingState.Doubleton(_displayType).gameplayTimer;
            }
            else
            {
                return GameplayConfig.Singleton().GetGameplayTimeLength();
            }
        }

        /// <summary>
        /// Uses the same fallback but returns the last synced time, which the reconstruction
        /// records are stamped with.
        /// </summary>
        protected override float GetLastSyncedTimeLeftInRound()
        {
            if (GameplayTypingState.Doubleton(_displayType) != null)
            {
                return GameplayTypingState.Doubleton(_displayType).lastSyncedGameplayTime;
            }
            else
            {
                return GameplayConfig.Singleton().GetGameplayTimeLength();
            }
        }
#endregion

#region callbacks

        protected void HandleEmojiDisplayReachedZeroEmojis()
        {
            // The backspace button is visible only while at least one emoji is shown.
            _backspaceButton.Hide();
        }

        protected void HandleEmojiDisplayReachedFirstEmoji()
        {
            _backspaceButton.Show();
        }
#endregion

        /// <summary>
        /// Builds the keyboard from the active entry, then stores its filler emoji and sends them
        /// when needed.
        /// </summary>
        public void BuildKeyboardFromCurrentPhrase()
        {
            _emojiKeyboardGrid.BuildKeyboardFromPhrase(TriviaCacheManager.Singleton().activeTriviaPackEntry);
            StoreFillerEmojis();
        }

        protected void StoreFillerEmojis()
        {
            StoreFillerKeyboardEmojisForReconstruction();

            // Filler emoji go over the network only when there is no local secondary display.
            if (!SOLBEZO.HasLocalSecondaryDisplay())
            {
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendFillerEmojiToGuesser(ReconstructionAbstractionHelper.GetFillerKeyboardEmojis(ModeManager.Singleton().currentMode), GetTimeLeftInRound());
            }
        }

        public override void HideTriviaPackEntryInfo()
        {
            _phraseInfoContainer.HideTriviaPackEntryInfo();
        }

        public override void ShowCurrentTriviaPackEntryInfo()
        {
            // Tells the skip button a new phrase has started, then shows the phrase info.
            _resolveButtonsContainer.skipButton.NewPhrase();
            _phraseInfoContainer.ShowCurrentTriviaPackEntryInfo();
        }

        /// <summary>
        /// The typer's own resolve sequence has finished; the no-emoji timer restarts here for the
        /// next phrase.
        /// </summary>
        public void TyperResolvePhraseComplete()
        {
            _typerResolvePhraseComplete = true;
            CheckResolvePhraseCompletions();

            _countingTimeSpentWithoutTypingEmoji = true;
        }

        public void GuesserResolvePhraseComplete()
        {
            _guesserResolvePhraseComplete = true;
            CheckResolvePhraseCompletions();
        }

        /// <summary>
        /// Whichever side reports second triggers ResolveAnimationFinished. For example, if the
        /// guesser reports first, only its flag is set, and the typer's later report completes the
        /// pair; both flags then reset, so the next phrase needs both reports again.
        /// </summary>
        protected void CheckResolvePhraseCompletions()
        {
            if (_typerResolvePhraseComplete && _guesserResolvePhraseComplete)
            {
                ResolveAnimationFinished();
                _typerResolvePhraseComplete = false;
                _guesserResolvePhraseComplete = false;
            }
        }

        /// <summary>
        /// Returns the instance last registered for the given type, or null if none is registered.
        /// </summary>
        public static UITyperGameplayScreen Doubleton(SOLBEZODisplayType myDisplayType)
        {
            return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
        } 
    }
