/*
 * Moves both linked devices through the competitive-mode turn cycle for one display: pass the
 * phone, pick a player, pick a pack, play, and round over. Each step reads currentTeamIndex and
 * whoseTurnToChoosePack from CompetitiveModeManager, sets this device's ScreenFlowStateMachine
 * state, and calls SOLBEZONetworkLayer so the other device shows the matching screen. Where the
 * devices differ, the Input-role device takes the typer state and the other device takes the
 * guesser state.
 */
using UnityEngine;

public static class CompetitiveModeScreenFlowHelper
{
    public static void PassedPhoneToTeam(SOLBEZODisplayType displayType)
    {
        // When the debug round-over flag is set, player select is skipped and the flow jumps
        // straight to round over.
        if (DebugConfig.Singleton().GetDebugRoundOverScreen())
        {
            GoToRoundOver(displayType);
        }
        else
        {
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStatePlayerSelect();
            // The player-select state is chosen from this device's role, after the other device
            // has been told to enter player select.
            ScreenFlowStateMachine.Doubleton(displayType).SetState(ScreenFlowStateHelper.GetPlayerSelectState(ScreenFlowStateMachine.Doubleton(displayType).deviceRole));
        }
    }

    /// <summary>
    /// Only when TeamA is both current and the pack chooser does selecting a player lead to pack
    /// select; with TeamB current, or with TeamA current but TeamB choosing, play starts at once.
    /// </summary>
    public static void SelectedPlayer(SOLBEZODisplayType displayType)
    {
        // If it's the first turn, go to pack select. Otherwise go to gameplay.
        if ((CompetitiveModeManager.Singleton().currentTeamIndex == TeamIndex.TeamA) && (CompetitiveModeManager.Singleton().whoseTurnToChoosePack == TeamIndex.TeamA))
        {
            GoToPackSelect(displayType);
        }
        else
        {
            GoToGameplay(displayType);
        }
    }

    /// <summary>
    /// If TeamA chose the pack, its player is already selected and play starts; if TeamB chose, the
    /// phone goes to TeamA first.
    /// </summary>
    public static void SelectedPack(SOLBEZODisplayType displayType)
    {
        // Note: At this point, CompetitiveModeManager.CurrentPack might be a phony pack... it can never be null. Even in customizable pack mode.

        if (CompetitiveModeManager.Singleton().whoseTurnToChoosePack == TeamIndex.TeamA)
        {
            GoToGameplay(displayType);
        }
        else
        {
            GoToPassPhone(displayType, TeamIndex.TeamA);
        }
    }

    public static void FinishedGameplay(SOLBEZODisplayType displayType)
    {
        CompetitiveModeScreen cachedCompetitiveModeScreen = CompetitiveModeManager.Singleton().GetCachedCompetitiveModeScreen();
        TeamIndex teamIndex = CompetitiveModeManager.Singleton().currentTeamIndex;

        // The next screen follows the screen cached in CompetitiveModeManager rather than being
        // worked out again here.
        if (cachedCompetitiveModeScreen == CompetitiveModeScreen.PassThePhone)
        {
            // Go to the other team
            GoToPassPhone(displayType, teamIndex);
        }
        else
        {
            // Go to round over
            GoToRoundOver(displayType);
        }
    }

    public static CompetitiveModeScreen GetScreenAfterFinishedGameplay()
    {
        TeamDefinition teamDefinition = CompetitiveModeManager.Singleton().GetCurrentTeamDefinition();
        // Returns PassThePhone while teamA is playing and RoundOver once any other team is
        // current.
        if (teamDefinition == CompetitiveModeManager.Singleton().teamA)
        {
            return CompetitiveModeScreen.PassThePhone;
        }
        else
        {
            return CompetitiveModeScreen.RoundOver;
        }
    }

    public static void FinishedRoundOver(SOLBEZODisplayType displayType)
    {
        // When TeamB picks the next pack the flow goes straight to pack select; otherwise the
        // phone is passed to TeamA, and GetScreenAfterFinishedRoundOver reports the same choice.
        if (CompetitiveModeManager.Singleton().whoseTurnToChoosePack == TeamIndex.TeamB)
        {
            GoToPackSelect(displayType);
        }
        else
        {
            GoToPassPhone(displayType, TeamIndex.TeamA);
        }
    }

    public static CompetitiveModeScreen GetScreenAfterFinishedRoundOver()
    {
        if (CompetitiveModeManager.Singleton().whoseTurnToChoosePack == TeamIndex.TeamB)
        {
            return CompetitiveModeScreen.PackSelect;
        }
        else
        {
            return CompetitiveModeScreen.PassThePhone;
        }
    }

    public static void GoToTeamSetup(SOLBEZODisplayType displayType)
    {
        // Local and remote competitive data are both reset before new teams are drawn, so neither
        // device keeps the previous match's state.
        CompetitiveModeManager.Singleton().ResetCompetitiveModeData(true);
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallResetCompetitiveModeData();

        // The two IDs are drawn once and sent to both devices so both show the same pair; the
        // array must hold at least two entries.
        TeamId[] teamIds = MainController.Singleton().competitiveModeConfig.GetTwoRandomTeamIDs();

        if (ScreenFlowStateMachine.Doubleton(displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateTyperTeamSetup(teamIds[0], teamIds[1]));
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateGuesserTeamSetup(teamIds[0], teamIds[1]);
        }
        else
        {
            ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateGuesserTeamSetup(teamIds[0], teamIds[1]));
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateTyperTeamSetup(teamIds[0], teamIds[1]);
        }
    }

    public static void GoToModeSplashScreen(SOLBEZODisplayType displayType)
    {
        if (ScreenFlowStateMachine.Doubleton(displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            // The Input-role device watches while the other device shows the splash for the
            // current mode, and the roles swap in the else branch.
            ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateWatchOtherScreen());
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateModeSplash(ModeManager.Singleton().currentMode);
        }
        else
        {
            ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateModeSplash(ModeManager.Singleton().currentMode));
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateWatchOtherScreen();
        }
    }

    public static void GoToRoundOver(SOLBEZODisplayType displayType)
    {
        // Round over is shown on the other device whatever this device's role, while this one
        // shows the watch-other-screen state.
        ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateWatchOtherScreen());
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateRoundOver();
    }

    private static void GoToGameplay(SOLBEZODisplayType displayType)
    {
        if (ScreenFlowStateMachine.Doubleton(displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateGuesserGameplay();
            ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateTyperGameplay());
        }
        else
        {
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStateTyperGameplay();
            // Only the non-Input side plays the lead-in stinger, just before entering its guesser
            // gameplay state.
            AudioManager.Singleton().nonGameplay.PlayGameplayLeadInStinger();
            ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStateGuesserGameplay());
        }
    }

    private static void GoToPackSelect(SOLBEZODisplayType displayType)
    {
        // Pass info is synced before the other device is sent to pack select, and both devices
        // then enter the same pack-select state.
        PassManager.Singleton().SyncPassInfoToOtherDevice();
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStatePackSelect();

        ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStatePackSelect());
    }

    /// <summary>
    /// 1. Tell the local CompetitiveModeManager what its index is.
    /// 2. Tell the other device what its index is.
    /// 3. Switch to the PassPhone screen.
    /// 4. Tell the other device that it should go to its PassPhone screen. We tell it the IdOfNextPlayer so it knows which player to bring up.
    /// Note: From this, you can see that the way we determine whose turn it is is whether the stored teamId (within CompetitiveModeManager)
    /// corresponds to teamA or teamB
    /// </summary>
    private static void GoToPassPhone(SOLBEZODisplayType displayType, TeamIndex teamIndex)
    {
        CompetitiveModeManager.Singleton().SetCurrentTeamIndex(teamIndex);

        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetCurrenTeamIndex(teamIndex);

        TeamId goingToTeamId = CompetitiveModeManager.Singleton().GetTeamDefintionFromIndex(teamIndex).teamId;
        ScreenFlowStateMachine.Doubleton(displayType).SetState(new ScreenFlowStatePassPhone(goingToTeamId));
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStatePassPhone(goingToTeamId);
    }
}
