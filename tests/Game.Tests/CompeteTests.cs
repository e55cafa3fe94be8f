/*
 * Drives one game process through the Connect helpers. Each test starts on the device home with
 * its own temporary save folder, casts to "Living Room TV", then taps objects by path and advances
 * time with Run. After each step it checks the screen flow state of the phone (primary display)
 * and of the TV (secondary display), the labels shown, and the CompetitiveModeManager match
 * record, including what the save file gains and loses. Dispose stops the scene and deletes the
 * folder.
 */
using System;
using System.IO;
using Host;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static Connect;

// Modes and competitive play on a phone with its TV as the second display (Chromecast).
public class CompeteTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh folder name and starts
    /// with no saved match from another test.
    /// </summary>
    readonly string _save = Path.Combine(Path.GetTempPath(), "compete-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        GameScene.Stop();
        // The delete is recursive, so it also removes the match file and anything else the game
        // wrote there.
        Directory.Delete(_save, true);
    }

    /// <summary>
    /// Screen gives the current flow state shown on one display. The TV is the secondary one and
    /// the phone is the primary one.
    /// </summary>
    static State Tv() { return Screen(SOLBEZODisplayType.Secondary); }

    static State Phone() { return Screen(SOLBEZODisplayType.Primary); }

    static string Text(string name) { return GameObject.Find(name).GetComponent<TMP_Text>().text; }

    static void TapInPopup(string popup, string button)
    {
        // Popup buttons sit under ScrollRect/Content/Window, so they are found below that path
        // rather than by a global Find. Pointer.Tap returns false when the tap does not land, and
        // the button name then becomes the failure message.
        Transform window = GameObject.Find(popup).transform.Find("ScrollRect/Content/Window");
        Assert.True(Pointer.Tap(window.Find(button).gameObject), button);
        // One second lets the popup's tap take effect before the caller checks the next state.
        Run(1f);
    }

    void StartOnChooseMode()
    {
        StartOnDeviceHome(_save);
        Tap("ChromecastButton");
        Run(1f);
        // The TV appears as a button after the cast search, and three seconds let both displays
        // reach the mode choice.
        Tap("Living Room TV");
        Run(3f);
        Assert.IsType<ScreenFlowStateChooseModePopup>(Phone());
        Assert.IsType<ScreenFlowStateChooseModePopup>(Tv());
    }

    // Competitive is chosen, its splash plays on the TV, then both show the teams.
    void StartTeamSetup()
    {
        StartOnChooseMode();
        Tap("CompetitiveButton");
        Tap("ChooseButton");
        // Half a second is enough for the splash to start on the TV while the phone waits. The
        // three seconds after it cover the whole splash.
        Run(0.5f);
        Assert.IsType<ScreenFlowStateWatchOtherScreen>(Phone());
        Assert.IsType<ScreenFlowStateModeSplash>(Tv());
        Run(3f);
        Assert.IsType<ScreenFlowStateTyperTeamSetup>(Phone());
        Assert.IsType<ScreenFlowStateGuesserTeamSetup>(Tv());
    }

    [Fact]
    public void CasualChosenAfterConnectingLeadsToPacksAndTheMenuOpensTheChoiceOnBoth()
    {
        StartOnChooseMode();
        // No mode is tapped before ChooseButton, and the assertion below expects casual, which is
        // the choice the popup starts with here.
        Tap("ChooseButton");
        Run(0.5f);
        Assert.IsType<ScreenFlowStateModeSplash>(Tv());
        Run(3f);
        Assert.True(ModeManager.Singleton().IsCasualMode());
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());

        Tap("UIPackSelectScreen(Clone)/MenuButton");
        Run(1f);
        TapInPopup("UIPauseMenuPopup(Clone)", "ChooseModeButton");
        Assert.IsType<ScreenFlowStateChooseModePopup>(Phone());
        Assert.IsType<ScreenFlowStateChooseModePopup>(Tv());
        // When the popup is reopened from the pause menu with casual already running, its button
        // offers to stay.
        Assert.Equal("STAY IN THIS MODE", Text("ChooseButton/Text"));
        Tap("UIChooseModePopup(Clone)/Window/CloseButton");
        Run(1f);
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Phone());
        // While the phone shows the pause menu, the TV shows that the other device is paused
        // rather than its own menu.
        Assert.IsType<ScreenFlowStateOtherDeviceInPause>(Tv());
        TapInPopup("UIPauseMenuPopup(Clone)", "CloseButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
    }

    [Fact]
    public void TeamChangesReachTheTvAndTheWheelHandsThePhoneToTheTeamThatWon()
    {
        StartTeamSetup();
        CompetitiveModeManager match = CompetitiveModeManager.Singleton();
        TeamId first = match.teamA.teamId;
        Tap("ChangeTeamAButton");
        // Each tap moves team A to a different TeamId. Both setup screens then label it "TEAM "
        // plus the upper-cased team name.
        Assert.NotEqual(first, match.teamA.teamId);
        string team = "TEAM " + match.teamA.teamName.ToUpper();
        Assert.Equal(team, Text("UITyperTeamSetupScreen(Clone)/TeamA/Name"));
        Assert.Equal(team, Text("UIGuesserTeamSetupScreen(Clone)/Teams/TeamA/Name"));

        Tap("TeamsReadyButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateWatchOtherScreen>(Phone());
        Assert.NotNull(GameObject.Find("UIGuesserTeamSetupScreen(Clone)/Wheel"));
        // The wheel spins on the TV screen for up to six seconds. This test expects it to stop on
        // team A, since both pass-phone labels must show team A's name.
        Run(6f);
        Assert.IsType<ScreenFlowStatePassPhone>(Phone());
        Assert.IsType<ScreenFlowStatePassPhone>(Tv());
        string winner = match.teamA.teamName.ToUpper();
        Assert.Equal(winner, Text("UIPassPhoneScreen(Clone)/Team/Name"));
        Assert.Equal(winner, Text("UIPassPhoneScreenTV(Clone)/Team/Name"));
        // The match record also caches the pass-phone screen, which is what a continued match
        // would resume on.
        Assert.Equal(CompetitiveModeScreen.PassThePhone, match.GetCachedCompetitiveModeScreen());
    }

    // The app sent to the background saves the match at once, and comes back to it.
    [Fact]
    public void TheBackgroundSavesTheMatch()
    {
        StartTeamSetup();
        string saved = Application.persistentDataPath + CompetitiveModeDataSaveUtility.COMPETITIVE_MODE_SAVE_FILE_NAME;
        // The file is removed first so that the Exists check below can only pass if the pause
        // itself wrote it.
        File.Delete(saved);
        // No Run comes between pausing and the check, so the save must happen during the pause
        // call and not on a later frame.
        Engine.Pause(true);
        Assert.True(File.Exists(saved));
        Engine.Pause(false);
        Run(1f);
        Assert.IsType<ScreenFlowStateTyperTeamSetup>(Phone());
    }

    // Leaving the mode, deleting its data
    [Fact]
    public void LeavingTheModeKeepsTheMatchToContinueUntilItsDataIsDeleted()
    {
        StartTeamSetup();
        Tap("UITyperTeamSetupScreen(Clone)/MenuButton");
        Run(1f);
        TapInPopup("UIPauseMenuPopup(Clone)", "ExitModeButton");
        TapInPopup("UIAlertPopup(Clone)", "YesButton");
        Assert.Equal(GameMode.None, ModeManager.Singleton().currentMode);
        Assert.IsType<ScreenFlowStateChooseModePopup>(Phone());
        Assert.IsType<ScreenFlowStateChooseModePopup>(Tv());
        // Leaving the mode keeps the match, so the choose-mode popup offers to continue it.
        Assert.NotNull(GameObject.Find("ContinueButton"));

        Tap("CasualButton");
        Tap("ChooseButton");
        // The extra half second over the usual three covers the splash after a casual choice.
        Run(3.5f);
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Tap("UIPackSelectScreen(Clone)/MenuButton");
        Run(1f);
        string saved = Application.persistentDataPath + CompetitiveModeDataSaveUtility.COMPETITIVE_MODE_SAVE_FILE_NAME;
        // Playing casual does not remove the competitive save. Only the data menu's delete,
        // confirmed, does.
        Assert.True(File.Exists(saved));
        TapInPopup("UIPauseMenuPopup(Clone)", "DataButton");
        TapInPopup("UIPauseMenuDataPopup(Clone)", "DeleteCompetitiveDataButton");
        TapInPopup("UIAlertPopup(Clone)", "YesButton");
        Assert.False(CompetitiveModeManager.Singleton().ValidForReconstruction());
        Assert.False(File.Exists(saved));
    }

    // The team's player takes a selfie (the camera asked once) and is picked.
    static void NewPlayer()
    {
        Tap("NewPlayerButton");
        Run(1f);
        // The camera is asked for only on first use, so on a later call this button is absent and
        // the tap is skipped.
        if (GameObject.Find("AllowCameraButton") != null)
        {
            Tap("AllowCameraButton");
            Run(1f);
        }
        Tap("TakeSelfieButton");
        Run(1f);
        Tap("UITyperPlayerSelectScreen(Clone)/ConfirmPhoto/Buttons/ContinueButton");
        Run(3f);
    }

    // Forfeiting
    [Fact]
    public void TeamAForfeitsTeamBScoresAndTheRoundPointGoesToB()
    {
        StartTeamSetup();
        Tap("TeamsReadyButton");
        Run(7f);
        CompetitiveModeManager match = CompetitiveModeManager.Singleton();
        Tap("TeamReadyButton");
        Run(1f);
        NewPlayer();
        // The first team's player lands on pack select, so that team picks the round's pack.
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Tap("FreePackButton(Clone)");
        Run(1f);
        Tap("PlayButton");
        Run(5f);
        Tap("UITyperGameplayScreen(Clone)/TopBar/MenuButton");
        Run(1f);
        TapInPopup("UIPauseMenuPopup(Clone)", "ForfeitButton");
        TapInPopup("UIAlertPopup(Clone)", "YesButton");
        Run(3f);
        Assert.IsType<ScreenFlowStatePassPhone>(Phone());
        // Forfeiting passes the phone to team B instead of ending the round.
        Assert.Equal(TeamIndex.TeamB, match.currentTeamIndex);

        Tap("TeamReadyButton");
        Run(1f);
        NewPlayer();
        // Team B's player goes straight to gameplay because the pack is already chosen for this
        // round.
        Assert.IsType<ScreenFlowStateTyperGameplay>(Phone());
        Run(5f);
        Tap("KeyboardButton(Clone)");
        Run(0.5f);
        Tap("ScoredButton");
        // A long run of play after one scored word, after which the phone watches while the TV
        // shows the round result.
        Run(64f);
        Assert.IsType<ScreenFlowStateWatchOtherScreen>(Phone());
        Assert.IsType<ScreenFlowStateRoundOver>(Tv());
        Run(3f);
        Assert.NotNull(GameObject.Find("UIRoundOverScreen(Clone)/ScaleB/Score/Image"));
        // The round point shows as an image only on team B's side of the scale.
        Assert.Null(GameObject.Find("UIRoundOverScreen(Clone)/ScaleA/Score/Image"));
        // The announcer appends "S." to the upper-cased team name, so a team named Banana reads
        // "NICE ONE BANANAS.".
        Assert.Equal("NICE ONE " + match.teamB.teamName.ToUpper() + "S.", Text("UIRoundOverScreen(Clone)/Announcer/Body/Card1On/Text"));
        Run(3f);
        // The round index counts from zero, so 1 is the second round. Team A's forfeit leaves the
        // match at 0 to 1.
        Assert.Equal((0, 1, 1), (match.GetMatchScores().scoreTeamA, match.GetMatchScores().scoreTeamB, match.currentRoundIndex));
        Assert.Equal(TeamIndex.TeamB, match.whoseTurnToChoosePack);
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
    }

    [Fact]
    public void AContinuedMatchIsWonOnTheTvAndPlayingAgainStartsANewOne()
    {
        StartOnDeviceHome(_save);
        // A match saved as its third round ended: Poop leads 2-0 and won this round 3-1.
        CompetitiveModeManager match = CompetitiveModeManager.Singleton();
        match.SetTeams(TeamId.Poop, TeamId.Banana);
        match.SetMatchScores(new CompetitiveModeScoreData { scoreTeamA = 2 });
        match.SetCurrentRoundIndex(2);
        match.SetTeamRoundScore(3, TeamIndex.TeamA);
        match.SetTeamRoundScore(1, TeamIndex.TeamB);
        match.SetCachedCompetitiveModeScreen(CompetitiveModeScreen.RoundOver);
        Tap("ChromecastButton");
        Run(1f);
        Tap("Living Room TV");
        Run(3f);
        Assert.Equal("ROUND 3", Text("UIChooseModePopup(Clone)/Window/Competitive/InProgress/Round"));

        Tap("ContinueButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateWatchOtherScreen>(Phone());
        Assert.IsType<ScreenFlowStateRoundOver>(Tv());
        Run(7f);
        Assert.IsType<ScreenFlowStatePlayAgain>(Phone());
        // Team A's 3 to 1 round lifts its match score from 2 to 3. Here that ends the match, so
        // the phone offers to play again and the TV names the loser and the winner.
        Assert.Equal("SORRY TEAM BANANA, YOU JUST GOT POOP'D.", Text("UIRoundOverScreen(Clone)/PlayAgain/Victory/Text"));
        Assert.Equal(3, match.GetMatchScores().scoreTeamA);

        Tap("PlayAgainButton");
        Run(4f);
        Assert.IsType<ScreenFlowStateTyperTeamSetup>(Phone());
        Assert.IsType<ScreenFlowStateGuesserTeamSetup>(Tv());
        // Playing again keeps the teams but sets the match scores and the round index back to
        // zero.
        Assert.Equal((0, 0), (match.GetMatchScores().scoreTeamA, match.currentRoundIndex));
    }

    // A match saved once it was won goes straight back to playing again; back to casual.
    [Fact]
    public void AMatchSavedAtItsEndContinuesOnThePlayAgainScreen()
    {
        StartOnDeviceHome(_save);
        CompetitiveModeManager match = CompetitiveModeManager.Singleton();
        match.SetTeams(TeamId.Poop, TeamId.Banana);
        match.SetMatchScores(new CompetitiveModeScoreData { scoreTeamA = 3, scoreTeamB = 1 });
        // A match cached at GameOver resumes on play-again on the phone and the round result on
        // the TV, with its scores unchanged.
        match.SetCachedCompetitiveModeScreen(CompetitiveModeScreen.GameOver);
        Tap("ChromecastButton");
        Run(1f);
        Tap("Living Room TV");
        Run(3f);
        Tap("ContinueButton");
        Run(2f);
        Assert.IsType<ScreenFlowStatePlayAgain>(Phone());
        Assert.IsType<ScreenFlowStateRoundOver>(Tv());
        Assert.Equal((3, 1), (match.GetMatchScores().scoreTeamA, match.GetMatchScores().scoreTeamB));

        Tap("BackToCasualButton");
        Run(4f);
        Assert.True(ModeManager.Singleton().IsCasualMode());
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
    }

    [Fact]
    public void TheModeBannerSwitchesToCasualOnlyAfterLeavingIsConfirmed()
    {
        StartTeamSetup();
        Assert.Equal("MODE: COMPETITIVE", Text("ChooseModeBanner(Clone)/Text"));
        Tap("ChooseModeBanner(Clone)");
        Run(1f);
        Assert.IsType<ScreenFlowStateChooseModePopup>(Phone());
        Assert.IsType<ScreenFlowStateChooseModePopup>(Tv());
        Tap("CasualButton");
        Tap("ChooseButton");
        // Choosing casual while competitive is running asks for confirmation first. The No answer
        // keeps competitive and leaves the choose-mode popup open, which is why ChooseButton is
        // tapped again below.
        Run(1f);
        TapInPopup("UIAlertPopup(Clone)", "NoButton");
        Assert.True(ModeManager.Singleton().IsCompetitiveMode());
        Tap("ChooseButton");
        Run(1f);
        TapInPopup("UIAlertPopup(Clone)", "YesButton");
        Run(3f);
        Assert.True(ModeManager.Singleton().IsCasualMode());
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
    }
}
