using UnityEngine;

///
/// Handles setting up the devices to use a reconstructed screen and game state from another device (used during reconnection)
/// Note: Handles no mode setup specifically. This helper will properly handle finding what mode should be reconstructed.
/// This is generally only used when starting up the app for a fresh boot.
///
public class ReconstructionHelper_NoMode : ReconstructionHelper
{
    protected override GameMode GetGameMode()
    {
        return GameMode.None;
    }

    protected override void DoPreReconstructionSetup()
    {
        // NO-OP
    }

    protected override ScreenFlowState GenerateTyperScreenFlowState()
    {
        ScreenFlowState state = null;
        // When competitive mode is available the player must pick a mode, so both devices show the
        // choose mode popup.
        if (GeneralConfig.Singleton().competitiveModeAvailable)
		{
            state = new ScreenFlowStateChooseModePopup();
		}
        else
        {
            // Without competitive mode, casual is set here, after DoReconstruction already set
            // None. This is a side effect of generating the state.
            ModeManager.Singleton().SetCurrentMode(GameMode.Casual);
            // A fresh group has no players to choose from, so it goes straight to pack select.
            if (PlayerDataManager.Singleton().IsFreshGroup())
            {
                state = new ScreenFlowStatePackSelect();
            }
            else
            {
                state = ScreenFlowStateHelper.GetPlayerSelectState(SOLBEZODeviceRole.Input);
            }
        }
        return state;
    }

    protected override ScreenFlowState GenerateGuesserScreenFlowState()
    {
        ScreenFlowState state = null;

        // This must match the typer branch so both devices reach the same screen.
        if (GeneralConfig.Singleton().competitiveModeAvailable)
		{
            state = new ScreenFlowStateChooseModePopup();
		}
        else
        {
			ModeManager.Singleton().SetCurrentMode(GameMode.Casual);
			if (PlayerDataManager.Singleton().IsFreshGroup())
			{
                state = new ScreenFlowStatePackSelect();
			}
			else
			{
                state = ScreenFlowStateHelper.GetPlayerSelectState(SOLBEZODeviceRole.Display);
			}
        }
        return state;
    }

    protected override void DoPostReconstructionCleanup()
    {
        // NO-OP
    }
}
