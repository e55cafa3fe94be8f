/*
 * Opening phase of a guessing round for one display. On entry it may record the round's starting
 * data for reconstruction, registers itself as that display's current intro instance and starts
 * the category callout. The remaining methods forward each intro animation step to the screen's
 * guessing intro container.
 */
using UnityEngine;

public class GameplayGuessingIntroState : GameplayState
{
    protected UIGuesserGameplayScreen _guesserGameplayScreen;

    public GameplayGuessingIntroState(UIGuesserGameplayScreen guesserGameplayScreen)
    {
        _guesserGameplayScreen = guesserGameplayScreen;
    }

    public override void Enter()
    {
        base.Enter();

        // The round start is recorded only when no local secondary display exists: time left equal
        // to the full round length, the current entry ID as the last word, zero score and zero
        // skips. Of the two modes, only Competitive is written to disk here.
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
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
            ReconstructionAbstractionHelper.SetGameplayIsIntro(ModeManager.Singleton().currentMode, true);

            ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
        }

        // Any display type other than Primary uses the secondary slot, which Doubleton then
        // returns until Exit clears it.
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }

        CategoryCallout();

        // Shows the full round length as both current and total time, e.g. 60 of 60, before play
        // starts.
        _guesserGameplayScreen.timerDisplay.UpdateTimer(GameplayConfig.Singleton().GetGameplayTimeLength(), GameplayConfig.Singleton().GetGameplayTimeLength());
    }

    public void CategoryCallout()
    {
        _guesserGameplayScreen.guessingIntroContainer.SetDisplayType(_displayType);
        _guesserGameplayScreen.guessingIntroContainer.CategoryCallout();
    }

    public void EnterCountdown()
    {
        _guesserGameplayScreen.guessingIntroContainer.EnterCountdown();
    }

    public void GameplayCallout()
    {
        _guesserGameplayScreen.guessingIntroContainer.GameplayCallout();
    }

    public void BounceIntroTimer(int counterIndex)
    {
        _guesserGameplayScreen.guessingIntroContainer.BounceIntroTimer(counterIndex);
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

    private static GameplayGuessingIntroState _doubletonPrimary;
    private static GameplayGuessingIntroState _doubletonSecondary;
    public static GameplayGuessingIntroState Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }

}
