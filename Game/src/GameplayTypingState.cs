using UnityEngine;
using DG.Tweening;

///
/// First round gameplay state (typing) with the correct emoji and word displayed for the users to start typing against
/// 
public class GameplayTypingState : GameplayState
{
    #region Fields
    protected UITyperGameplayScreen _typerGameplayScreen;
    protected float _gameplayTimer;
    protected float _lastSyncedGameplayTime;
    /// <summary>
    /// Time built up since the last timer sync sent to the guesser, compared against
    /// gameplayTimerNetworkSyncRate.
    /// </summary>
    protected float _timeSinceLastSyncedGameplayTimer;

    //Doubleton along side the state machine
    private static GameplayTypingState _doubletonPrimary;
    private static GameplayTypingState _doubletonSecondary;
    #endregion

    #region Properties
    public float gameplayTimer { get { return _gameplayTimer; } }
    public float lastSyncedGameplayTime { get { return _lastSyncedGameplayTime; } }
    #endregion

    public GameplayTypingState(UITyperGameplayScreen typerGameplayScreen)
    {
        _typerGameplayScreen = typerGameplayScreen;
    }

    #region Life Cycle Methods
    public override void Enter()
    {
        base.Enter();

        ReconstructionAbstractionHelper.SetGameplayIsIntro(ModeManager.Singleton().currentMode, false); // set to regular mode

        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = this;
        else _doubletonSecondary = this;

        //Start in an intro counting down
        _typerGameplayScreen.typingIntroContainer.EnterGameplay();

        // Full length first, then overwritten by the resume time, so a fresh start always begins
        // at the full round length.
        SetGameplayTimer(GameplayConfig.Singleton().GetGameplayTimeLength());

        //Set the time from reconstruction data if not starting for the first time
        GameplayReconstructionData rData = _typerGameplayScreen.reconstructionData;
        if (rData != null && !rData.isIntroCountdown)
        {
            //Build them up
            _typerGameplayScreen.BuildKeyboardFromCurrentPhrase();

            SetGameplayTimer(rData.timeLeftInRound);
            // Warnings for time already used are dropped so a resume does not replay them.
            TrimUsedTimerWarnings(_gameplayTimer);

            _typerGameplayScreen.timerDisplay.UpdateTimer(_gameplayTimer, GameplayConfig.Singleton().GetGameplayTimeLength());

            //Update the guesser device timers
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetGuesserGameplayTimer(_gameplayTimer, true);

            //Pause the game to announce a reconnection
            NetworkedConflictHelper.TryAction(SOLBEZODisplayType.Primary, NetworkedAction.Pause);
        }

        //Set last synced gameplay time
        _lastSyncedGameplayTime = _gameplayTimer;

        _typerGameplayScreen.EnableResolveButtons();
    }

    public override void Exit()
    {
        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = null;
        else _doubletonSecondary = null;

        base.Exit();
    }

    public override void Disable()
    {
        // Saves the last synced time, not the live timer, matching what the guesser last
        // acknowledged.
        ReconstructionAbstractionHelper.SetGameplayData(
            ModeManager.Singleton().currentMode,
            _lastSyncedGameplayTime,
            TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID,
            _typerGameplayScreen.GetRoundScore(),
            _typerGameplayScreen.GetPhrasesSkipped(),
            TriviaCacheManager.Singleton().activeTriviaPack.packID,
            TriviaCacheManager.Singleton().activeTriviaCacheIsRandom,
            PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode).playerID
        );

        ReconstructionAbstractionHelper.SetGameplayIsIntro(ModeManager.Singleton().currentMode, false); // set to regular mode

        base.Disable();
    }
    #endregion

    #region Timer
    public void TrimUsedTimerWarnings(float timerValue)
    {
        _typerGameplayScreen.timerDisplay.TrimUsedTimerFeedback(timerValue);
    }

    ///
    /// Called by this Update() or over network from the guesser input if the primary display is a secondar display
    /// 
    public void SetGameplayTimer(float gameplayTimer)
    {
        //Store timer value
        _gameplayTimer = gameplayTimer;

        //When the primary display is the secondary display we set the even here. Otherwise this should get called over network
        if (SOLBEZO.HasLocalSecondaryDisplay())
        {
            SetLastSyncedGameplayTime(gameplayTimer);
        }
    }

    public void SetLastSyncedGameplayTime(float timerValue)
    {
        _lastSyncedGameplayTime = timerValue;
    }
    #endregion

    #region State Logic
    public override void Update(float deltaTime)
    {
        //Only subtract if not in a paused or resolve animation state state (resolve animation is turning off Update() for now)
        if (!_typerGameplayScreen.resolveAnimationActive)
        {
            // Content test mode never counts the timer down, so the round never times out.
            if (DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
            {
                //Reduce gameplay timer
                SetGameplayTimer(_gameplayTimer - deltaTime);

                _typerGameplayScreen.timerDisplay.UpdateTimer(_gameplayTimer, GameplayConfig.Singleton().GetGameplayTimeLength());

                //Check to update the secondary display (input or guesser) progress bars
                _timeSinceLastSyncedGameplayTimer += deltaTime;

                //Increase time since the last emoji was skinned (supports emojis appearing in quick succession with delays some emojis do not expire until the user guesses next
                DifficultyManager.Singleton().Update(deltaTime);

                //Quit gameplay when we run out of time
                if (_gameplayTimer <= 0)
                {
                    // Timeout ends the phrase before leaving, so the difficulty logic records it
                    // as expired.
                    DifficultyManager.Singleton().OnPhraseEnded(true);
                    QuitGameplay();
                }

                else if (!SOLBEZO.HasLocalSecondaryDisplay() && _timeSinceLastSyncedGameplayTimer >= GameplayConfig.Singleton().gameplayTimerNetworkSyncRate)
                {
                    SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSyncGameplayTimerToGuesser(_gameplayTimer);
                    _timeSinceLastSyncedGameplayTimer = 0;
                }
            }
        }

        base.Update(deltaTime);
    }

    public void QuitGameplay()
    {
        // Guesser switches first, then typer, the same order as every other state change.
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameplayState(typeof(GameplayGuessingOutroState).ToString());

        _typerGameplayScreen.SetGameplayState(typeof(GameplayTypingOutroState));
    }
    #endregion

    #region Static Methods
    public static GameplayTypingState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
    #endregion
}
