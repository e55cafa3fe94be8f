using UnityEngine;

/// <summary>
/// Holds the current GameMode and hands out its ModeConfig from MainController. The mode starts as
/// None; each device keeps its own copy, so entering or resetting a mode also tells the other one.
/// </summary>
public class ModeManager
{
    protected GameMode _currentMode;
    protected static ModeManager _singleton;

    public GameMode currentMode { get { return _currentMode; } }

    public void Init()
    {
        _singleton = this;
        _currentMode = GameMode.None;
    }

    public void SetCurrentMode(GameMode mode)
    {
        PlayerDataManager.Singleton().HandleChangeModeTextureLoading(_currentMode, mode);
        _currentMode = mode;
    }

    public bool IsCasualMode()
    {
        return _currentMode == GameMode.Casual;
    }

    public bool IsCompetitiveMode()
    {
        return _currentMode == GameMode.Competitive;
    }

    /// <summary>
    /// Competitive has its own config; casual, the default mode, covers None too.
    /// </summary>
    protected ModeConfig GetModeConfig(GameMode mode)
    {
        if (mode == GameMode.Competitive)
        {
            return MainController.Singleton().competitiveModeConfig;
        }

        return MainController.Singleton().casualModeConfig;
    }

    public ModeConfig GetCurrentModeConfig()
    {
        return GetModeConfig(_currentMode);
    }

    public Color GetModeColor(GameMode mode)
    {
        return GetModeConfig(mode).modeColor;
    }

    /// <summary>
    /// Sets the mode on both devices, then both go to the mode's splash screen (the guesser shows
    /// it, the typer watches).
    /// </summary>
    public void EnterMode(GameMode mode, SOLBEZODisplayType displayType)
    {
        SetCurrentMode(mode);
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetCurrentMode(mode);
        CompetitiveModeScreenFlowHelper.GoToModeSplashScreen(displayType);
    }

    /// <summary>
    /// Leaves the mode on this device and rebuilds the screens as on a fresh connection with no
    /// mode (the choose mode popup). Saved competitive data is kept, so the match can be continued.
    /// </summary>
    public void ResetMode(SOLBEZODisplayType displayType)
    {
        SetCurrentMode(GameMode.None);
        new ReconstructionHelper_NoMode().DoReconstruction(ScreenFlowStateMachine.Doubleton(displayType).deviceRole, displayType);
    }

    public void ResetModeOnBothDevices(SOLBEZODisplayType displayType)
    {
        ResetMode(displayType);
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallResetMode();
    }

    public static ModeManager Singleton()
    {
        return _singleton;
    }
}
