/*
 * Splash state that spawns the mode splash screen, records the reconstruction screen for the given
 * game mode, and then plays that mode's animation.
 */
using UnityEngine;

public class ScreenFlowStateModeSplash : ScreenFlowState
{
    [Header("References")]
    protected UIModeSplashScreen _modeSplashScreen;
    protected GameMode _mode;

    public ScreenFlowStateModeSplash (GameMode mode)
    {
        _mode = mode;
    }

    public override void Enter()
    {
        _managedScreen = _modeSplashScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIModeSplashScreen>();

        base.Enter();
        
        // Casual mode sets pack select as the reconstruction screen, both locally and over the
        // network, from either display. Competitive mode caches the splash screen and saves to
        // disk, and only the primary sends the network call. Any other mode records nothing.
        if (_mode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.PackSelect);
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetCasualModeReconstructionScreen(CasualModeReconstructionScreen.PackSelect);
        }
        else if (_mode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen (CompetitiveModeScreen.SplashScreen);
            ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

            if (_displayType == SOLBEZODisplayType.Primary) //keep secondary in sync indirectly
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave (CompetitiveModeScreen.SplashScreen);
        }

        _modeSplashScreen.DoModeAnimation(_mode);
    }
}
