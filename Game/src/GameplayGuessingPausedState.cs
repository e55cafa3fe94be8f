/*
 * Pause phase of a guessing round: while entered it turns on the music's low-pass filter and
 * listens to the main update loop, and once the popup starts closing it keeps running the guessing
 * state's timer down each frame.
 */
using UnityEngine;

public class GameplayGuessingPausedState : GameplayState
{
    /// <summary>
    /// Set by CloseGuesserPausedPopup; while true, each update subtracts the frame's delta time
    /// from the guessing timer.
    /// </summary>
    protected bool _exitingPopup;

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

        MainController.Singleton().OnUpdate += HandleMainControllerUpdate;
        AudioManager.Singleton().music.EnableLowPassFilter();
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

        // Unsubscribing here pairs with the subscription in Enter; without it the handler would
        // keep running after exit.
        MainController.Singleton().OnUpdate -= HandleMainControllerUpdate;
        AudioManager.Singleton().music.DisableLowPassFilter();

        base.Exit();
    }

    protected void HandleMainControllerUpdate(float deltaTime)
    {
        if (_exitingPopup && GameplayGuessingState.Doubleton(_displayType) != null)
        {
            float gameplayTimer = GameplayGuessingState.Doubleton(_displayType).gameplayTimer - deltaTime;
            GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(gameplayTimer, false);
        }
    }

    /// <summary>
    /// Applies the given timer value, then marks the popup as closing, and closes it only if the
    /// display's current screen flow state is ScreenFlowStateOtherDeviceInPause.
    /// </summary>
    public void CloseGuesserPausedPopup(float gameplayTimer, bool fromNetworkCall = false)
    {
        GameplayGuessingState gameplayGuessingState = GameplayGuessingState.Doubleton(_displayType);
        if (gameplayGuessingState != null)
        {
            gameplayGuessingState.SetGameplayTimer(gameplayTimer, fromNetworkCall);
        }

        _exitingPopup = true;
        ScreenFlowStateOtherDeviceInPause guesserPausedScreenFlowState = ScreenFlowStateMachine.Doubleton(_displayType).GetState() as ScreenFlowStateOtherDeviceInPause;
        if(guesserPausedScreenFlowState != null)
        {
            guesserPausedScreenFlowState.ClosePopup();
        }
    }

    private static GameplayGuessingPausedState _doubletonPrimary;
    private static GameplayGuessingPausedState _doubletonSecondary;
    public static GameplayGuessingPausedState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }
}
