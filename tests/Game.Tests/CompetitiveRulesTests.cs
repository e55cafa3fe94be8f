/*
 * Checks how the competitive match record picks round and match winners, and how it saves a match
 * in progress and brings it back after a restart. Each test gets its manager from Match, which
 * boots the test world, sets the build's compatibility version and then runs Init. The second test
 * saves to disk through ReconstructionAbstractionHelper. It then builds the manager again with
 * restart set, once under the same version and once under another, to see whether the saved match
 * is reconstructed or thrown away.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The competitive match record (CompetitiveModeManager) on the game's competitive settings: three rounds to win.
public class CompetitiveRulesTests
{
    [Fact]
    public void TheHigherScoreWinsARoundAndATieNeverWinsTheMatch()
    {
        // Round 1: team A scores 5, the current team switches to B, B scores 3, so A (5 > 3) wins
        // the round.
        CompetitiveModeManager match = Match("1");
        match.SetCurrentTeamRoundScore(5);
        match.SetCurrentTeamIndex(TeamIndex.TeamB);
        match.SetCurrentTeamRoundScore(3);
        Assert.Same(match.teamA, match.GetWinningTeamCurrentRound());

        // The next round of a 2-0 match is tied: B scores, A, a point from winning, doesn't.
        match.SetMatchScores(new CompetitiveModeScoreData { scoreTeamA = 2 });
        // The round moves on before the scores are set, so the 4-4 tie belongs to a new round
        // rather than overwriting round 1.
        match.IncrementCurrentRound();
        match.SetTeamRoundScore(4, TeamIndex.TeamA);
        match.SetTeamRoundScore(4, TeamIndex.TeamB);
        Assert.Null(match.GetWinningTeamCurrentRound());
        // From 2-0 a tied round gives 2-1: B gains a round and A, one short of three, gains none.
        CompetitiveModeScoreData tied = match.GetMatchScoresUpdatedForTie();
        Assert.Equal((2, 1), (tied.scoreTeamA, tied.scoreTeamB));
        // At 2-1 neither team has three rounds, so there is no winner; 2-3 gives B its third and
        // the match.
        Assert.Null(match.GetMatchWinnerFromScores(tied));
        Assert.Same(match.teamB, match.GetMatchWinnerFromScores(new CompetitiveModeScoreData { scoreTeamA = 2, scoreTeamB = 3 }));
    }

    [Fact]
    public void AMatchInProgressComesBackAfterARestartButNotFromAnotherVersion()
    {
        CompetitiveModeManager match = Match("1");
        match.SetTeams(TeamId.BadBoi, TeamId.Poop);
        // The end of round 1, as UIRoundOverScreen.BeginNextRound saves it.
        match.SetMatchScores(new CompetitiveModeScoreData { scoreTeamB = 1 });
        match.IncrementCurrentRound();
        match.FlipWhoseTurnToChoosePack();
        match.SetCachedCompetitiveModeScreen(CompetitiveModeScreenFlowHelper.GetScreenAfterFinishedRoundOver());
        Assert.True(ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(GameMode.Competitive));

        // With restart the save file from the previous boot is kept, and the version is unchanged,
        // so the round index, the flipped pack turn and the cached screen all come back.
        match = Match("1", true);
        Assert.True(match.ValidForReconstruction());
        Assert.Equal(TeamId.BadBoi, match.teamA.teamId);
        Assert.Equal((1, TeamIndex.TeamB, CompetitiveModeScreen.PackSelect), (match.currentRoundIndex, match.whoseTurnToChoosePack, match.GetCachedCompetitiveModeScreen()));
        Assert.Equal(1, match.GetMatchScores().scoreTeamB);

        // Under version "2" the saved match is refused: the round index is back at 0 and the save
        // file is gone.
        match = Match("2", true);
        Assert.False(match.ValidForReconstruction());
        Assert.Equal(0, match.currentRoundIndex);
        Assert.False(File.Exists(Application.persistentDataPath + CompetitiveModeDataSaveUtility.COMPETITIVE_MODE_SAVE_FILE_NAME));
    }

    // The manager as MainController.Initialize creates it, in a build of that compatibility version.
    static CompetitiveModeManager Match(string version, bool restart = false)
    {
        // The version is set after the boot and before Init, so Init runs under that version.
        RulesWorld.Boot(restart);
        RulesWorld.Set(LorriNorBuildSettings.Singleton(), "_compatibilityVersion", version);
        CompetitiveModeManager match = new CompetitiveModeManager();
        match.Init();
        return match;
    }
}
