/*
 * Shows the play-again screen. On every entry, whatever the display, it caches GameOver as the
 * competitive screen and saves the current mode's data to disk.
 */
using UnityEngine;

public class ScreenFlowStatePlayAgain : ScreenFlowState
{

    protected UIPlayAgainScreen _playAgainScreen;

    public ScreenFlowStatePlayAgain() { }

    public override void Enter() {
        _managedScreen = _playAgainScreen = UIManager.Doubleton( _displayType ).SpawnScreen<UIPlayAgainScreen>();
        base.Enter();
        CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen( CompetitiveModeScreen.GameOver );
        ReconstructionAbstractionHelper.SaveDataToDiskIfPossible( ModeManager.Singleton().currentMode );
    }
}
