/*
 * Rebuilds a casual-mode session on a reconnecting device from data held by the casual
 * reconstruction manager. Pre-setup may sync the debug test mode, then restores the active trivia
 * pack, active player and any pending unlocked-packs popup. The typer and guesser generators both
 * read the same stored screen and build that role's flow state, with a pack-select fallback.
 * Cleanup then clears the manager's reconstruct flag.
 */
using UnityEngine;

///
/// Handles setting up the devices to use a reconstructed screen and game state from another device (used during reconnection)
/// Note: Handles Casual Mode setup specifically
///
public class ReconstructionHelper_CasualMode : ReconstructionHelper
{
    protected override GameMode GetGameMode()
    {
        return GameMode.Casual;
    }

    protected override void DoPreReconstructionSetup()
    {
        // update gameplay test mode manually, as this bypasses the normal data reconstruction
        if(DebugConfig.IsDebugMode() &&
            !_processingBothScreensLocally &&
            DebugConfig.Singleton().GetGameplayTestMode() != CasualModeReconstructionManager.Singleton().GetGameplayTestMode())
        {
            // Regenerating the content test cache after the mode change keeps cached content in
            // line with the newly applied test mode.
            DebugConfig.Singleton().SetGameplayTestMode(CasualModeReconstructionManager.Singleton().GetGameplayTestMode());
            ContentTestCacheManager.Singleton().GenerateFreshCache();
        }

        int packID = CasualModeReconstructionManager.Singleton().GetPackID();
        bool isRandomPack = CasualModeReconstructionManager.Singleton().GetIsRandomPack();
        // The pack ID and random-pack flag travel together, so the active trivia cache is restored
        // exactly as it was stored.
        TriviaCacheManager.Singleton().SetActiveTriviaCache(packID, isRandomPack);

        int playerID = CasualModeReconstructionManager.Singleton().GetPlayerID();
        // The stored player ID is applied only when casual mode has at least one player; with zero
        // players the active player is left untouched.
        if (PlayerDataManager.Singleton().GetPlayerCount(GameMode.Casual) > 0)
        {
            PlayerDataManager.Singleton().SetActivePlayer(GameMode.Casual, playerID);
        }
        
        // The popup is only queued here, to show when the pack-select screen is next entered.
        if(CasualModeReconstructionManager.Singleton().GetShouldShowAllPacksUnlockedPopup())
        {
            PassManager.Singleton().SetShowUnlockedPacksPopupOnEnterPackSelectScreen(true, false);
        }
    }

    /// <summary>
    /// Builds the typer's state for the stored screen. Gameplay is the only case that passes data,
    /// the stored gameplay reconstruction struct, into the new state.
    /// </summary>
    protected override ScreenFlowState GenerateTyperScreenFlowState()
    {
        CasualModeReconstructionScreen screenToReconstruct = CasualModeReconstructionManager.Singleton().GetReconstructionScreen();

        if(DebugConfig.Singleton().GetLogReconstructionStateMachine()) { Debug.Log("Generating Typer Screen Flow State: " + screenToReconstruct); }

        ScreenFlowState screenFlowState;
        switch (screenToReconstruct)
		{
			case CasualModeReconstructionScreen.PlayerSelect:
				screenFlowState = new ScreenFlowStateTyperPlayerSelect();
				break;

			case CasualModeReconstructionScreen.PackSelect:
				screenFlowState = new ScreenFlowStatePackSelect();
				break;

			case CasualModeReconstructionScreen.Gameplay:
                GameplayReconstructionData.NetworkStruct gameplayReconstructionData = CasualModeReconstructionManager.Singleton().GetGameplayReconstructionData();
				screenFlowState = new ScreenFlowStateTyperGameplay(gameplayReconstructionData);
				break;

            case CasualModeReconstructionScreen.PassPurchaseAnim:
				screenFlowState = new ScreenFlowStatePassPurchaseSuccessfulTyper();
				break;

			// An unrecognised screen logs an error and falls back to pack select rather than
			// returning null.
			default:
				Debug.LogError("Reconstruction Screen " + screenToReconstruct.ToString() + " Not Found!");
				screenFlowState = new ScreenFlowStatePackSelect();
				break;
		}

        return screenFlowState;
    }
    
    /// <summary>
    /// Mirrors the typer switch case for case, using guesser-specific classes for player select,
    /// gameplay and the pass-purchase animation. Pack select is shared by both roles, and so is the
    /// fallback.
    /// </summary>
    protected override ScreenFlowState GenerateGuesserScreenFlowState()
    {
        CasualModeReconstructionScreen screenToReconstruct = CasualModeReconstructionManager.Singleton().GetReconstructionScreen();
        
        if(DebugConfig.Singleton().GetLogReconstructionStateMachine()) { Debug.Log("Generating Guesser Screen Flow State: " + screenToReconstruct); }

        ScreenFlowState screenFlowState;
        switch (screenToReconstruct)
		{
			case CasualModeReconstructionScreen.PlayerSelect:
				screenFlowState = new ScreenFlowStateGuesserPlayerSelect();
				break;

			case CasualModeReconstructionScreen.PackSelect:
				screenFlowState = new ScreenFlowStatePackSelect();
				break;

			case CasualModeReconstructionScreen.Gameplay:
                GameplayReconstructionData.NetworkStruct gameplayReconstructionData = CasualModeReconstructionManager.Singleton().GetGameplayReconstructionData();
				screenFlowState = new ScreenFlowStateGuesserGameplay(gameplayReconstructionData);
				break;

            case CasualModeReconstructionScreen.PassPurchaseAnim:
				screenFlowState = new ScreenFlowStatePassPurchaseSuccessfulGuesser();
				break;

			default:
				Debug.LogError("Reconstruction Screen " + screenToReconstruct.ToString() + " Not Found!");
				screenFlowState = new ScreenFlowStatePackSelect();
				break;
		}

        return screenFlowState;
    }

    /// <summary>
    /// Clearing the flag after the states are set means a later reconstruction pass will not run
    /// casual reconstruction again.
    /// </summary>
    protected override void DoPostReconstructionCleanup()
    {
        CasualModeReconstructionManager.Singleton().SetShouldReconstruct(false);
    }
}
