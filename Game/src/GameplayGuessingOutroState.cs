/*
 * Closing phase of a guessing round: on entry it registers as the display's current outro
 * instance, stops the typing dots and resolves the active trivia entry in the phrase info
 * container; ShowScore reveals the score afterwards.
 */
using UnityEngine;

public class GameplayGuessingOutroState : GameplayState
{
    protected UIGuesserGameplayScreen _guesserGameplayScreen;

    public GameplayGuessingOutroState(UIGuesserGameplayScreen guesserGameplayScreen)
    {
        _guesserGameplayScreen = guesserGameplayScreen;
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

        _guesserGameplayScreen.typingDots.Stop();
        _guesserGameplayScreen.phraseInfoContainer.ResolveTriviaPackEntry(false, TriviaCacheManager.Singleton().activeTriviaPackEntry, _guesserGameplayScreen.emojiDisplayContainer, true);

        // Round-end data is saved only when no local secondary display exists, matching the intro
        // state's rule.
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
            _guesserGameplayScreen.SaveRoundEndData();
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

    public void ShowScore()
    {
        _guesserGameplayScreen.phraseInfoContainer.ShowScore();
    }

    private static GameplayGuessingOutroState _doubletonPrimary;
    private static GameplayGuessingOutroState _doubletonSecondary;
    /// <summary>
    /// Returns the instance for the given display while it is entered, or null before Enter and
    /// after Exit.
    /// </summary>
    public static GameplayGuessingOutroState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }
}
