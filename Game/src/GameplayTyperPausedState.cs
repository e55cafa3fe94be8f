/*
 * On leaving the typing-side pause, tells the other display over the network to close its pause
 * menu feedback. It passes a timer value taken from whichever typing state is active.
 */
using UnityEngine;

public class GameplayTyperPausedState : GameplayState
{
    public GameplayTyperPausedState()
	{
	}

    #region Life Cycle Methods
    public override void Exit()
    {
        //Guard the network layer in case the game is exiting
        if(SOLBEZONetworkLayer.Doubleton(_displayType) != null && AnyTypingStateExists())
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(GetTimerValue());
        }

        base.Exit();
    }
    #endregion

    #region Helper Methods
    protected bool AnyTypingStateExists()
    {
        // Each typing state sets its doubleton on Enter and clears it on Exit, so a non-null one
        // means that state is entered for this display type.
        return GameplayTypingIntroState.Doubleton(_displayType) != null || GameplayTypingState.Doubleton(_displayType) != null || GameplayTypingOutroState.Doubleton(_displayType) != null;
    }

    protected float GetTimerValue()
    {
        // The intro state has not started the round clock, so it reports the full configured round
        // length. If only the outro state exists, the value stays 0.
        float timerValue = 0;

        if (GameplayTypingState.Doubleton(_displayType) != null)
        {
            timerValue = GameplayTypingState.Doubleton(_displayType).gameplayTimer;
        }
        else if(GameplayTypingIntroState.Doubleton(_displayType) != null)
        {
            timerValue = GameplayConfig.Singleton().GetGameplayTimeLength();
        }

        return timerValue;
    }
    #endregion
}
