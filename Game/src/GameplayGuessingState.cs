using UnityEngine;

///
/// General class for additional behaviors once a round has started
/// Some methods will not be called if there are no guesser displays active
/// 
public class GameplayGuessingState : GameplayState
{
    #region Fields
    /// <summary>
    /// Guesser-side screen that owns the timer display, warning text and the cached emoji shown
    /// during the round.
    /// </summary>
    protected UIGuesserGameplayScreen _guesserGameplayScreen;
    protected float _gameplayTimer;
    /// <summary>
    /// Only tracked when no local secondary display exists; this is the value saved for resuming a
    /// round, not the live timer.
    /// </summary>
    protected float _lastSyncedGameplayTime;

    /// <summary>
    /// Counts warnings shown so far; each ShowXWarning adds one and Exit resets it to zero.
    /// </summary>
    protected int _gradientTransitionState;
    /// <summary>
    /// Counts down once per emphasized pip, so each of the final whole seconds is emphasized at
    /// most once.
    /// </summary>
    protected int _finalWarningPipsRemaining;

    //Doubleton along side the state machine
    private static GameplayGuessingState _doubletonPrimary;
    private static GameplayGuessingState _doubletonSecondary;
    #endregion

    #region Properties
    public float gameplayTimer { get { return _gameplayTimer; } }
    public float lastSyncedGameplayTime { get { return _lastSyncedGameplayTime; } }
    #endregion

    public GameplayGuessingState(UIGuesserGameplayScreen guesserGameplayScreen)
    {
        _guesserGameplayScreen = guesserGameplayScreen;
    }

    #region Life Cycle Methods
    public override void Enter()
    {
        base.Enter();

        ReconstructionAbstractionHelper.SetGameplayIsIntro(ModeManager.Singleton().currentMode, false); // set to regular mode

        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = this;
        else _doubletonSecondary = this;

        //Is the warning emphasized for the last pips, don't just pull gameplayFinalEmphasisSeconds directly, do a minimal clamp
        _finalWarningPipsRemaining = Mathf.Clamp(GameplayConfig.Singleton().gameplayFinalEmphasisSeconds, 0, GameplayConfig.Singleton().gameplayTimerBeginCountdownTime);

        //Turn on the guesser gameplay UI
        _guesserGameplayScreen.guessingIntroContainer.EnterGameplay();

        // Show the cached emoji previously saved from Typing state
        _guesserGameplayScreen.ShowCachedEmoji();

        // Starts from the full round length; the network then corrects it through SetGameplayTimer
        // with fromNetworkCall set.
        SetGameplayTimer(GameplayConfig.Singleton().GetGameplayTimeLength());

        // A resumed round saves the time left at the last sync, so a resume does not restore time
        // the typer never confirmed.
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
            if (_guesserGameplayScreen.reconstructionData != null)
            {
                _lastSyncedGameplayTime = _guesserGameplayScreen.reconstructionData.timeLeftInRound;
            }
            else
            {
                _lastSyncedGameplayTime = _gameplayTimer;
            }
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // The timer freezes while a resolve animation plays, so the animation time is not taken
        // from the round.
        if (!_guesserGameplayScreen.resolveAnimationActive)
        {
            SetGameplayTimer(_gameplayTimer - deltaTime);
        }
    }

    //Turn off things on this display in a specific order
    public override void Disable()
    {
        // Saving must happen before base.Disable so the resume data holds this round's last synced
        // time, score and phrase.
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
            ReconstructionAbstractionHelper.SetGameplayData(
            ModeManager.Singleton().currentMode,
            _lastSyncedGameplayTime,
            TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID,
            _guesserGameplayScreen.GetRoundScore(),
            _guesserGameplayScreen.GetPhrasesSkipped(),
            TriviaCacheManager.Singleton().activeTriviaPack.packID,
            TriviaCacheManager.Singleton().activeTriviaCacheIsRandom,
            PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode).playerID
            );

            ReconstructionAbstractionHelper.SetGameplayIsIntro(ModeManager.Singleton().currentMode, false); // set to regular mode
        }

        base.Disable();
    }

    public override void Exit()
    {
        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = null;
        else _doubletonSecondary = null;

        _gradientTransitionState = 0;

        base.Exit();
    }
    #endregion

    #region Timer
    public void ShowSixtySecondsWarning()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("coolGradient");
        _guesserGameplayScreen.ShowSixtySecondsWarning();
        // The warnings are expected in order 60, 30, 10, each stepping the gradient from cool to
        // hot.
        _gradientTransitionState++;
    }

    public void ShowThirtySecondsWarning()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("mediumGradient");
        _guesserGameplayScreen.ShowThirtySecondsWarning();
        _gradientTransitionState++;
    }

    public void ShowTenSecondsWarning()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("hotGradient");
        _guesserGameplayScreen.ShowTenSecondsWarning(false);
        _gradientTransitionState++;
    }

    public void TrimUsedTimerWarnings(float timerValue)
    {
        _guesserGameplayScreen.timerDisplay.TrimUsedTimerFeedback(timerValue);
    }

    ///
    /// Trims the used timer feedback to the provided value and then walk down 
    /// special texts and gradients to the currents states of the timer
    /// 
    public void ReconstructTimerWarnings(float timerValue)
    {
        // Used after a resume: warnings already past are trimmed first, then the hot gradient and
        // countdown text are re-applied only when inside the final countdown window.
        TrimUsedTimerWarnings(timerValue);

        if (_gameplayTimer <= GameplayConfig.Singleton().gameplayTimerBeginCountdownTime)
        {
            PrimaryGradientController.Singleton().StartGradientTransition("hotGradient");
            _guesserGameplayScreen.ShowTenSecondsWarning(true);
            _guesserGameplayScreen.UpdateFinalTimerWarningText(_gameplayTimer);
        }
    }

    ///
    /// Called by this display's Update method or over network from the primary display if needed
    /// 
    public void SetGameplayTimer(float timerValue, bool fromNetworkCall = false)
    {
        // Countdown text only shows below gameplayTimerBeginCountdownTime, e.g. at 10 it appears
        // from 10 seconds down.
        if (timerValue <= GameplayConfig.Singleton().gameplayTimerBeginCountdownTime)
        {
            //Update the seconds remaining
            _guesserGameplayScreen.UpdateFinalTimerWarningText(timerValue);
        }

        //Check to emphasize the final pips
        if(timerValue <= _finalWarningPipsRemaining && _finalWarningPipsRemaining > 0)
        {
            _guesserGameplayScreen.EmphasizeFinalTimerWarning();
            _finalWarningPipsRemaining--;
        }

        _gameplayTimer = timerValue;
        _guesserGameplayScreen.timerDisplay.UpdateTimer(_gameplayTimer, GameplayConfig.Singleton().GetGameplayTimeLength());

        if(fromNetworkCall)
        {
            // Only network-sourced values count as synced, so local ticking never overwrites the
            // saved resume time.
            SetLastSyncedGameplayTime(timerValue);
        }
    }

    public void SetLastSyncedGameplayTime(float timerValue)
    {
        //We don't store the last synced gameplay timer if the guesser is the secondary display because it will always be re-syncing
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
            _lastSyncedGameplayTime = timerValue;

            // Tells the typer side which time was received, keeping both devices' synced values in
            // step.
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallAcknowledgeTimerSetOverNetwork(timerValue);
        }
    }
    #endregion

    #region Static Methods
    /// <summary>
    /// Returns null when no guessing state is active on that display, so callers must null-check.
    /// </summary>
    public static GameplayGuessingState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
    #endregion
}
