/*
 * Rebuilds a competitive-mode session on a reconnecting device from the competitive mode manager.
 * Pre-setup may sync the debug test mode, then restores the active trivia pack if one is recorded.
 * It also restores the active player from the current team's round data. The generators map the
 * cached competitive screen to a role-specific flow state. Cleanup hands control back to the
 * manager through HandleReconstructed.
 */
using UnityEngine;

///
/// Handles setting up the devices to use a reconstructed screen and game state from another device (used during reconnection)
/// Note: Handles Competitive Mode setup specifically
///
public class ReconstructionHelper_CompetitiveMode : ReconstructionHelper
{
    protected override GameMode GetGameMode()
    {
        return GameMode.Competitive;
    }

    protected override void DoPreReconstructionSetup()
    {
        // update gameplay test mode manually, as this bypasses the normal data reconstruction
        if(DebugConfig.IsDebugMode() &&
            !_processingBothScreensLocally &&
            DebugConfig.Singleton().GetGameplayTestMode() != CompetitiveModeManager.Singleton().GetGameplayTestMode())
        {
            // Regenerating the content test cache after the mode change keeps cached content in
            // line with the newly applied test mode.
            DebugConfig.Singleton().SetGameplayTestMode(CompetitiveModeManager.Singleton().GetGameplayTestMode());
            ContentTestCacheManager.Singleton().GenerateFreshCache();
        }

        int packID = CompetitiveModeManager.Singleton().GetReconstructionPackID();
        // A pack ID of -1 leaves the active trivia cache unchanged, for example when no pack had
        // been chosen yet.
        if(packID != -1)
        {
            Debug.LogError("Reconstructing competitive mode and defaulting 'isRandomPack' to be FALSE! This functionality hasn't been implemented yet for Competitive Mode, please implement!");
            TriviaCacheManager.Singleton().SetActiveTriviaCache(packID, false);
        }

        // The -1 default survives when the current team has no round player data, and in that case
        // the active player is not changed.
        int playerID = -1;
        // The player is looked up through the current team index, so the restored player belongs
        // to the team whose turn was in progress.
        PlayerData activePlayerData = CompetitiveModeManager.Singleton().GetCurrentRoundPlayerData(CompetitiveModeManager.Singleton().currentTeamIndex);
        if(activePlayerData != null)
        {
            playerID = activePlayerData.playerID;
        }
        
        if(playerID != -1)
        {
            PlayerDataManager.Singleton().SetActivePlayer(GameMode.Competitive, playerID);
        }
    }

    /// <summary>
    /// Builds the typer's state for the cached screen. Screens with nothing for the typer to do,
    /// such as the splash, round over and victory screens, map to a watch-other-screen state.
    /// </summary>
    protected override ScreenFlowState GenerateTyperScreenFlowState()
    {
        CompetitiveModeScreen screenToReconstruct = CompetitiveModeManager.Singleton().GetCachedCompetitiveModeScreen();

        ScreenFlowState screenFlowState;
        switch (screenToReconstruct)
		{
            case CompetitiveModeScreen.SplashScreen:
                screenFlowState = new ScreenFlowStateWatchOtherScreen();
				break;

            case CompetitiveModeScreen.TeamSetup:
                // Both team IDs are passed so the rebuilt setup screen shows the two existing
                // teams; the guesser case passes the same pair.
                screenFlowState = new ScreenFlowStateTyperTeamSetup(CompetitiveModeManager.Singleton().teamA.teamId, CompetitiveModeManager.Singleton().teamB.teamId);
                break;

            case CompetitiveModeScreen.PassThePhone:
                // Only the current team's ID is passed, so the screen names the team whose turn it
                // is. The guesser builds the same state with the same ID.
                screenFlowState = new ScreenFlowStatePassPhone(CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamId);
                break;

			case CompetitiveModeScreen.PlayerSelect:
				screenFlowState = new ScreenFlowStateTyperPlayerSelect();
				break;

			case CompetitiveModeScreen.PackSelect:
				screenFlowState = new ScreenFlowStatePackSelect();
				break;

			case CompetitiveModeScreen.Gameplay:
                GameplayReconstructionData.NetworkStruct gameplayReconstructionData = CompetitiveModeManager.Singleton().GetGameplayReconstructionData();
				screenFlowState = new ScreenFlowStateTyperGameplay(gameplayReconstructionData);
				break;

            case CompetitiveModeScreen.RoundOver:
                screenFlowState = new ScreenFlowStateWatchOtherScreen();
				break;

            case CompetitiveModeScreen.Victory:
                screenFlowState = new ScreenFlowStateWatchOtherScreen();
				break;

            case CompetitiveModeScreen.GameOver:
                // At game over the typer gets the play-again state, while the guesser shows the
                // game-over result.
                screenFlowState = new ScreenFlowStatePlayAgain();
				break;

			// An unrecognised screen logs an error and falls back to the watch-other-screen state
			// rather than returning null.
			default:
				Debug.LogError("Reconstruction Screen " + screenToReconstruct.ToString() + " Not Found!");
				screenFlowState = new ScreenFlowStateWatchOtherScreen();
				break;
		}

        return screenFlowState;
    }
    
    /// <summary>
    /// Builds the guesser's state for the same cached screen. The splash, round over, victory and
    /// game over screens get their own guesser views here, where the typer mostly watches.
    /// </summary>
    protected override ScreenFlowState GenerateGuesserScreenFlowState()
    {
        CompetitiveModeScreen screenToReconstruct = CompetitiveModeManager.Singleton().GetCachedCompetitiveModeScreen();

        ScreenFlowState screenFlowState;
        switch (screenToReconstruct)
		{
            case CompetitiveModeScreen.SplashScreen:
                screenFlowState = new ScreenFlowStateModeSplash(GameMode.Competitive);
				break;

            case CompetitiveModeScreen.TeamSetup:
                screenFlowState = new ScreenFlowStateGuesserTeamSetup(CompetitiveModeManager.Singleton().teamA.teamId, CompetitiveModeManager.Singleton().teamB.teamId);
                break;

            case CompetitiveModeScreen.PassThePhone:
                screenFlowState = new ScreenFlowStatePassPhone(CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamId);
                break;

			case CompetitiveModeScreen.PlayerSelect:
				screenFlowState = new ScreenFlowStateGuesserPlayerSelect();
				break;

			case CompetitiveModeScreen.PackSelect:
				screenFlowState = new ScreenFlowStatePackSelect();
				break;

			case CompetitiveModeScreen.Gameplay:
                GameplayReconstructionData.NetworkStruct gameplayReconstructionData = CompetitiveModeManager.Singleton().GetGameplayReconstructionData();
				screenFlowState = new ScreenFlowStateGuesserGameplay(gameplayReconstructionData);
				break;

            case CompetitiveModeScreen.RoundOver:
                // Round over, victory and game over share one state class and differ only in the
                // result value passed in.
                screenFlowState = new ScreenFlowStateRoundOver(CompetitiveRoundOverState.RoundOver);
				break;

            case CompetitiveModeScreen.Victory:
                screenFlowState = new ScreenFlowStateRoundOver(CompetitiveRoundOverState.Victory);
				break;

            case CompetitiveModeScreen.GameOver:
                screenFlowState = new ScreenFlowStateRoundOver(CompetitiveRoundOverState.GameOver);
				break;

			default:
				Debug.LogError("Reconstruction Screen " + screenToReconstruct.ToString() + " Not Found!");
				// The guesser's fallback is the competitive splash screen rather than the typer's
				// watch state.
				screenFlowState = new ScreenFlowStateModeSplash(GameMode.Competitive);
				break;
		}

        return screenFlowState;
    }

    /// <summary>
    /// Runs after both the typer and guesser paths, once the new states are set.
    /// </summary>
    protected override void DoPostReconstructionCleanup()
    {
        CompetitiveModeManager.Singleton().HandleReconstructed();
    }
}
