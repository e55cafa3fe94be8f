using UnityEngine;

///
/// Occurs on the Input (formerly typer) display when the core gameplay turns on (when the round first starts)
/// The state's purpose is to set up the round data and move both displays into their starting states
/// 
public class GameplaySyncingState : GameplayState
{
    #region Fields
    /// <summary>
    /// Screen shared by both roles; only the Input role does any work in Enter.
    /// </summary>
    protected UIGameplayScreen _gameplayScreen;

    //Doubleton along side the state machine
    private static GameplaySyncingState _doubletonPrimary;
    private static GameplaySyncingState _doubletonSecondary;
    #endregion

    public GameplaySyncingState(UIGameplayScreen gameplayScreen)
    {
        _gameplayScreen = gameplayScreen;
    }

    public override void Enter()
    {
        base.Enter();

        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }

        else
        {
            _doubletonSecondary = this;
        }

        if (_gameplayScreen.deviceRole == SOLBEZODeviceRole.Input)
        {
            // Difficulty is reset before any phrase is chosen, whether the round is new or
            // resumed.
            DifficultyManager.Singleton().ResetDifficultyManager();

            //Is reconstructing if not null
            GameplayReconstructionData rData = _gameplayScreen.reconstructionData;

            // Non-null reconstruction data means an interrupted round is being resumed rather than
            // started.
            if (rData != null)
            {
                int lastWordEntryID = rData.lastWordEntryID;

                if (DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
                {
                    // Content test mode looks up the entry through its own cache instead of the
                    // trivia cache.
                    TriviaCacheManager.Singleton().SetActiveTriviaPackEntry(lastWordEntryID);
                }
                else
                {
                    ContentTestCacheManager.Singleton().GetContentTestPackFromEntryID(lastWordEntryID);
                }

                _gameplayScreen.SetRoundScore(rData.score);
                _gameplayScreen.SetPhrasesSkipped(rData.phrasesSkipped);
                UITyperGameplayScreen.Doubleton(_displayType).UpdateScoreFromReconstruction();

                //Pull the current phrase down onto all displays
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPullTriviaPackEntry(lastWordEntryID, true);

                //Show phrase info locally
                UITyperGameplayScreen.Doubleton(_displayType).ShowCurrentTriviaPackEntryInfo();

                // During a resumed intro the guesser phrase info stays hidden until the countdown
                // finishes.
                if (!rData.isIntroCountdown)
                {
                    SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallShowGuesserTriviaPackEntryInfo();
                }

                //Start changing guesser last to ensure the data is all reconstructed cleanly
                if (rData.isIntroCountdown)
                {
                    // The guesser is switched before the local typer state, so the typer's Enter
                    // sees guesser state already in place.
                    SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameplayState(typeof(GameplayGuessingIntroState).ToString());
                    _gameplayScreen.SetGameplayState(typeof(GameplayTypingIntroState));
                }

                else
                {
                    SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameplayState(typeof(GameplayGuessingState).ToString());
                    _gameplayScreen.SetGameplayState(typeof(GameplayTypingState));

                    //Show the reconstruction round letters
                    if (rData.emojisUsed.Count > 0)
                    {
                        // When emojis were already used, the first-button press is replayed so the
                        // round letters reappear.
                        UITyperGameplayScreen.Doubleton(_displayType).resolveButtonsContainer.FirstKeyboardButtonPressed();
                    }
                }

                UITyperGameplayScreen.Doubleton(_displayType).SetupReconstructedEmoji();

                //Set local gameplay reconstruction data to null (we only need it for these first set ups)
                _gameplayScreen.SetGameplayReconstructionData(null);
            }

            //Run the intro countdown when not reconstructing
            else
            {
                //Start an analytics track in case the players leave or gets quite from the menu
                AnalyticsManager.Singleton().RoundStarted(TriviaCacheManager.Singleton().activeTriviaPack.packName, TriviaCacheManager.Singleton().activeTriviaPack.packID, TriviaCacheManager.Singleton().activeTriviaCacheIsRandom);

                //Set the player's round score
                PlayerData activePlayerData = PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode);
                // StartRound must come before sending scores so the other device gets the reset
                // round score.
                activePlayerData.StartRound();
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallStartOtherDeviceRoundScore(activePlayerData.roundScore, activePlayerData.totalScore);

                if (DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.OrderedContent)
                {
                    // Ordered content restarts from the first row each round.
                    TriviaCacheManager.Singleton().ResetNextRowOrderIndex();
                }

                TriviaCacheManager.Singleton().GetNextTriviaEntry();

                //Store data as soon as we get it
                ReconstructionAbstractionHelper.SetGameplayLastWordEntryID(
                    ModeManager.Singleton().currentMode,
                    TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID,
                    GameplayConfig.Singleton().GetGameplayTimeLength()
                    );

                //Pull the current phrase down onto all displays
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPullTriviaPackEntry(TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID, true);

                UITyperGameplayScreen.Doubleton(_displayType).ShowCurrentTriviaPackEntryInfo();

                //Start changing guesser last to ensure the data is all reconstructed cleanly
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameplayState(typeof(GameplayGuessingIntroState).ToString());

                _gameplayScreen.SetGameplayState(typeof(GameplayTypingIntroState));
            }
        }
    }

    public override void Exit()
    {
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = null;
        }

        else
        {
            _doubletonSecondary = null;
        }

        base.Exit();
    }

    #region Static Methods
    public static GameplaySyncingState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
    #endregion
}
