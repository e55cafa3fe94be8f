using UnityEngine;
using DG.Tweening;

///
/// Round outro on the typing display once the time is up: times up, score highlight and next player
/// 
public class GameplayTypingOutroState : GameplayState
{
    public enum OutroPhase
    {
        TimesUp,
        HighlightScore,
        NextPlayer
    }

    #region Fields
    protected UITyperGameplayScreen _typerGameplayScreen;

    //Time left in the current phase
    protected float _outroTimer;

    //When the outro timer goes below this threshold we move onto the next phase
    protected float _outroTimerThreshold;

    protected OutroPhase _currentOutroPhase;
    protected bool _outroTriggered;

    //Doubleton along side the state machine
    private static GameplayTypingOutroState _doubletonPrimary;
    private static GameplayTypingOutroState _doubletonSecondary;
    #endregion

    public GameplayTypingOutroState(UITyperGameplayScreen typerGameplayScreen)
    {
        _typerGameplayScreen = typerGameplayScreen;
    }

    #region Life Cycle Methods
    public override void Enter()
    {
        base.Enter();

        //Doubleton
        if (_displayType == SOLBEZODisplayType.Primary) _doubletonPrimary = this;
        else _doubletonSecondary = this;

        //Input device locks the resolve emoji buttons
        _typerGameplayScreen.resolveButtonsContainer.DisableResolveButtonsGroupAndCancelCooldown();
        // Buttons are locked before the emojis are destroyed so no press happens after time runs
        // out.
        _typerGameplayScreen.emojiSkinSelector.Deactivate();

        //Destroy all the buttons
        _typerGameplayScreen.emojiDisplayContainer.DestroyAllEmoji();

        //Hide the pack info while the outro shows
        _typerGameplayScreen.HideTriviaPackEntryInfo();

        //Turn on the typer gameplay UI
        TimesUp();

        //Only call for the input (aka primary) device
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            // Only the primary saves the round end, so the result is stored once.
            _typerGameplayScreen.SaveRoundEndData();
        }
    }

    public override void Update(float deltaTime)
    {
        _outroTimer -= deltaTime;

        // The container gets the total remaining time across all phases, not time per phase.
        _typerGameplayScreen.typingOutroContainer.UpdateOutro(_outroTimer);

        //Play a transition to the next phase
        if (_outroTimer <= _outroTimerThreshold)
        {
            switch (_currentOutroPhase)
            {
                case OutroPhase.TimesUp:
                    HightlightScore();
                    break;

                case OutroPhase.HighlightScore:
                    //Only casual mode advances to next players
                    if (ModeManager.Singleton().IsCasualMode())
                    {
                        NextPlayer();
                    }

                    else
                    {
                        OutroFinished();
                    }

                    break;

                case OutroPhase.NextPlayer:
                    OutroFinished();
                    break;

                default:
                    break;
            }
        }

        base.Update(deltaTime);
    }
    #endregion

    #region Outro Phase Managers
    protected void TimesUp()
    {
        GameplayConfig gameplayConfig = GameplayConfig.Singleton();

        if(ModeManager.Singleton().IsCasualMode())
        {
            // One timer covers all phases; e.g. casual with lengths 2, 3 and 4 starts at 9, and
            // the thresholds are 7, then 4, then 0.
            _outroTimer = gameplayConfig.gameplayOutroTimesUpLength + gameplayConfig.gameplayOutroHighlightScoreLength + gameplayConfig.gameplayOutroNextPlayer;
        }

        else
        {
            _outroTimer = gameplayConfig.gameplayOutroTimesUpLength + gameplayConfig.gameplayOutroHighlightScoreLength;
        }

        // TimesUp ends once the timer drops below total minus its own length.
        _outroTimerThreshold = _outroTimer - gameplayConfig.gameplayOutroTimesUpLength;

        _currentOutroPhase = OutroPhase.TimesUp;

        //Fade the UI group to the outro phase
        _typerGameplayScreen.typingOutroContainer.TimesUp();
    }

    protected void HightlightScore()
    {
        // The threshold drops by this phase's length; in non-casual mode it reaches 0 here, so the
        // outro ends at 0.
        _outroTimerThreshold -= GameplayConfig.Singleton().gameplayOutroHighlightScoreLength;

        _currentOutroPhase = OutroPhase.HighlightScore;

        _typerGameplayScreen.typingOutroContainer.HighlightScore();
    }

    protected void NextPlayer()
    {
        // NextPlayer is always the last phase, so it runs until the timer reaches zero.
        _outroTimerThreshold = 0;

        _currentOutroPhase = OutroPhase.NextPlayer;

        _typerGameplayScreen.typingOutroContainer.NextPlayer();

        //Trigger on the guesser side separately from the normal emoji resolve animations
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallGuesserGameplayOutroShowScore();
    }

    protected void OutroFinished()
    {
        // Guards against firing on every frame once the timer stays below the threshold, so the
        // round completes only once.
        if (!_outroTriggered)
        {
            _outroTriggered = true;
            
            DifficultyManager.Singleton().RoundComplete(false);
            _typerGameplayScreen.OnGameplayFinished.Invoke();
        }
    }
    #endregion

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
    public static GameplayTypingOutroState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
    #endregion
}
