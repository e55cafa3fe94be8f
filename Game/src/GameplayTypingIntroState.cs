using UnityEngine;
using DG.Tweening;

///
/// Triggers when gameplay starts as the typing display 
/// This state will move the UI around and trigger countdown events
/// 
public class GameplayTypingIntroState : GameplayState
{
    #region Props
    public enum IntroPhase
    {
        CategoryCallout,
        CategoryCalloutOutroTransition,
        Countdown,
        GameplayCallout,
        /// <summary>
        /// Paused stops the intro timer until a screen transition or resume finishes.
        /// </summary>
        Paused
    }
    #endregion

    #region Fields
    protected IntroPhase _currentIntroPhase;
    /// <summary>
    /// Set by the intro container event; until it fires the first-emoji delay does not count down
    /// during the callout outro.
    /// </summary>
    protected bool _emojisRevealed;
    protected UITyperGameplayScreen _typerGameplayScreen;
    protected float _introTimer;
    #endregion

    #region Doubleton (Cross State Communication)
    //Doubleton along side the state machine
    private static GameplayTypingIntroState _doubletonPrimary;
    private static GameplayTypingIntroState _doubletonSecondary;
    #endregion

    public GameplayTypingIntroState(UITyperGameplayScreen typerGameplayScreen)
    {
        _typerGameplayScreen = typerGameplayScreen;
    }

    #region Life Cycle Methods
    public override void Enter()
    {
        base.Enter();
        // Writes a full-time, zero-score snapshot and marks intro mode, so a crash during the
        // intro restarts the countdown.
        ReconstructionAbstractionHelper.SetGameplayData(
            ModeManager.Singleton().currentMode,
            GameplayConfig.Singleton().GetGameplayTimeLength(),
            TriviaCacheManager.Singleton().activeTriviaPackEntry.entryID,
            0,
            0,
            TriviaCacheManager.Singleton().activeTriviaPack.packID,
            TriviaCacheManager.Singleton().activeTriviaCacheIsRandom,
            PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode).playerID
        );

        // set to intro mode
        ReconstructionAbstractionHelper.SetGameplayIsIntro(ModeManager.Singleton().currentMode, true);
        ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = this;
        else _doubletonSecondary = this;

        //Bind events (unbound in Exit())
        _typerGameplayScreen.typingIntroContainer.OnCategoryCalloutAnimateOutComplete += EnterCountdown;
        // Handlers must be removed in Exit; otherwise a repeat Enter would add them twice and call
        // EnterCountdown twice.
        _typerGameplayScreen.typingIntroContainer.OnEmojisRevealed += HandleEmojisRevealed;

        //Turn on the typer gameplay UI
        CategoryCallout();

        //Update timer
        _typerGameplayScreen.timerDisplay.UpdateTimer(GameplayConfig.Singleton().GetGameplayTimeLength(), GameplayConfig.Singleton().GetGameplayTimeLength());

        //Build them up
        _typerGameplayScreen.BuildKeyboardFromCurrentPhrase();

        //If reconstructing during the intro, we need to wait for the game resume to finish to play the intro
        GameplayReconstructionData rData = _typerGameplayScreen.reconstructionData;
        // A resume during the intro pauses straight away so the intro waits for the players.
        if (rData != null && rData.isIntroCountdown)
        {
            NetworkedConflictHelper.TryAction(SOLBEZODisplayType.Primary, NetworkedAction.Pause);
        }

        if(UIManager.Doubleton(_displayType).GetNextTransition() != null)
        {
            UIManager.Doubleton(_displayType).GetNextTransition().OnReadyToStartNextScreen += HandleTransitionCompleted;
            // Set after CategoryCallout, which had set the phase to CategoryCallout, so the intro
            // stays frozen until HandleTransitionCompleted.
            _currentIntroPhase = IntroPhase.Paused;
        }
    }

    public override void Exit()
    {
        //Unbind events
        _typerGameplayScreen.typingIntroContainer.OnCategoryCalloutAnimateOutComplete -= EnterCountdown;
        _typerGameplayScreen.typingIntroContainer.OnEmojisRevealed -= HandleEmojisRevealed;

        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = null;
        else _doubletonSecondary = null;

        base.Exit();
    }

    public override void Disable()
    {
        // The filler keyboard is saved so a resume rebuilds the same keys.
        _typerGameplayScreen.StoreFillerKeyboardEmojisForReconstruction();
        base.Disable();
    }
    #endregion

    #region State Handlers
    protected void HandleTransitionCompleted()
    {
        _currentIntroPhase = IntroPhase.CategoryCallout;
    }

    public override void Update(float deltaTime)
    {
        //Do not continue auto-timing when paused or running through category callout to countdown transition
        bool introPhaseTimerStopped = _currentIntroPhase == IntroPhase.Paused || _currentIntroPhase == IntroPhase.CategoryCalloutOutroTransition;
        
        //This timer is purely for the intro phases and not UI feedback or displaying during gameplay
        if (!introPhaseTimerStopped)
        {
            _introTimer -= deltaTime;
        }

        switch (_currentIntroPhase)
        {
            case IntroPhase.CategoryCallout:
                //Prepare next phase
                if (_introTimer <= 0)
                {
                    EndCategoryCallout();
                }

                break;

            case IntroPhase.CategoryCalloutOutroTransition:
                //Back of the screen emojis reveal as the emojis fly in
                if (_emojisRevealed)
                {
                    DifficultyManager.Singleton().UpdateFirstEmojiTimerDuringRoundIntro(deltaTime);
                }

                break;

            case IntroPhase.Countdown:
                // The countdown shown is the raw intro timer, which can fall just below zero
                // before GameplayCallout runs.
                UpdateIntroTimer(_introTimer);

                //Some emojis have a delay, counting it down here but during this state
                DifficultyManager.Singleton().UpdateFirstEmojiTimerDuringRoundIntro(deltaTime);

                //Trigger gameplay intro callout
                if (_introTimer <= 0)
                {
                    GameplayCallout();
                }

                break;

            case IntroPhase.GameplayCallout:
                //Some emojis have a delay, counting it down here but during this state
                DifficultyManager.Singleton().UpdateFirstEmojiTimerDuringRoundIntro(deltaTime);

                //Move both displays into gameplay
                if (_introTimer <= 0)
                {
                    // Guesser first, then typer, the same order as when syncing.
                    SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameplayState(typeof(GameplayGuessingState).ToString());

                    _typerGameplayScreen.SetGameplayState(typeof(GameplayTypingState));
                }

                break;

            case IntroPhase.Paused:

                break;

            default:

                break;
        }

        base.Update(deltaTime);
    }
    #endregion

    #region UI Manipulation
    ///
    /// Category callout will happen first, this is specific to the typer (not guesser state)
    /// 
    void CategoryCallout()
	{
        _currentIntroPhase = IntroPhase.CategoryCallout;
        _introTimer = GameplayConfig.Singleton().gameplayIntroCategoryCalloutLength;

        _typerGameplayScreen.typingIntroContainer.SetDisplayType(_displayType);
        _typerGameplayScreen.typingIntroContainer.CategoryCallout();

        //Snap the callout to an empty state if reconstructing
        GameplayReconstructionData rData = _typerGameplayScreen.reconstructionData;
        // Only resumed intros where emojis were already typed snap; a fresh resume keeps the full
        // callout.
        if(rData != null && rData.isIntroCountdown && rData.emojisUsed.Count > 0)
        {
            _typerGameplayScreen.typingIntroContainer.SnapToFirstEmojiTypedState();
        }
    }

    void EndCategoryCallout()
    {
        _currentIntroPhase = IntroPhase.CategoryCalloutOutroTransition;
        _typerGameplayScreen.typingIntroContainer.EndCategoryCallout();
    }

    void EnterCountdown()
    {
        _currentIntroPhase = IntroPhase.Countdown;
        _introTimer = GameplayConfig.Singleton().gameplayIntroCountdownLength;

        _typerGameplayScreen.typingIntroContainer.EnterCountdown();

        // The guesser starts its countdown when the typer does, since it has no intro timer of its
        // own.
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallGuesserGameplayIntroEnterCountdown();
    }

    protected void HandleEmojisRevealed()
    {
        _emojisRevealed = true;
    }

    void UpdateIntroTimer(float timerValue)
    {
        _typerGameplayScreen.typingIntroContainer.UpdateIntroTimer(timerValue);
    }

    void GameplayCallout()
    {
        _currentIntroPhase = IntroPhase.GameplayCallout;
        _introTimer = GameplayConfig.Singleton().gameplayIntroGameplayCalloutLength;

        _typerGameplayScreen.typingIntroContainer.GameplayCallout();

        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallGuesserGameplayIntroGameplayCallout();
    }
    #endregion

    #region Static Methods
    public static GameplayTypingIntroState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        if (myDisplayType == SOLBEZODisplayType.Primary)
        {
            return _doubletonPrimary;
        }

        else
        {
            return _doubletonSecondary;
        }
    }
    #endregion
}
