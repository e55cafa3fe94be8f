/*
 * Runs a phone and a Chromecast TV in one process, with the TV as the secondary display, using the
 * Start, Tap, Run and Screen helpers of PauseTest. StartOnCast brings both screens to casual pack
 * select. Tv reads the secondary display's state, so each test can assert both screens after every
 * step. The tests cover the push slideout, the pause menu while casting, and feedback requests
 * after rounds and on the play-again screen.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using StandIn;
using UnityEngine;
using Xunit;
using static Connect;

// A phone typing with the TV as its second display (Chromecast), the TV in the same process.
public class PauseCastTests : PauseTest
{
    /// <summary>
    /// Screen() reads the phone's state; this reads the TV's.
    /// </summary>
    static State Tv() { return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary).GetState(); }

    /// <summary>
    /// The opening button differs: a first launch taps "IKnowHowButton", a restarted game taps
    /// "LetsPlayButton".
    /// </summary>
    void StartOnCast(string opening)
    {
        Start(RuntimePlatform.IPhonePlayer);
        Tap(opening);
        Tap("ChromecastButton");
        Tap("Living Room TV");
        // This gives the cast connection two seconds before casual is chosen.
        Run(2f);
        ChooseCasual();
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
    }

    public override void Dispose()
    {
        Plugins.DialogYes = true;
        Push.Allowed = false;
        base.Dispose();
    }

    [Fact]
    public void ThePackSelectSlideoutAsksForPushesWhileTheTvWaits()
    {
        // Analytics are cleared so the checks below count only this test's events.
        ClearAnalytics();
        // Two rounds finished in this game open the slideout when the game goes on after a new start.
        StartOnCast("IKnowHowButton");
        PlayerCohortManager.Singleton().RoundFinished(out bool changed);
        PlayerCohortManager.Singleton().RoundFinished(out changed);
        // The restart keeps the save folder, so the two counted rounds carry over.
        GameScene.Stop();
        StartOnCast("LetsPlayButton");
        Run(1f);
        Assert.Equal(PackSelectPushNotificationSlideout.State.Open, PackSelectPushNotificationSlideout.Doubleton(SOLBEZODisplayType.Primary).state);
        // With the dialog declined, the tap leaves pack select and the open slideout unchanged.
        Plugins.DialogYes = false;
        Tap("OptInButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        Assert.Equal(PackSelectPushNotificationSlideout.State.Open, PackSelectPushNotificationSlideout.Doubleton(SOLBEZODisplayType.Primary).state);

        Plugins.DialogYes = true;
        Push.Allowed = true;
        // Tapping directly and stepping one frame lets the test catch the short-lived popup states
        // before they resolve, which the Tap helper's one-second run would skip past.
        Assert.True(Pointer.Tap(GameObject.Find("OptInButton")));
        Engine.Step(1f / 60f);
        Assert.IsType<ScreenFlowStateNativeMobilePushRequestStepOnePopup>(Screen());
        Assert.IsType<ScreenFlowStateOtherDeviceInNativeDialoguePopup>(Tv());
        Run(1f);
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
        Assert.Equal(PackSelectPushNotificationSlideout.State.Disabled, PackSelectPushNotificationSlideout.Doubleton(SOLBEZODisplayType.Primary).state);
        Assert.True(PushNotificationHelper.GetPushNotificationsEnabled());
        // The entries are read under the list's lock.
        lock (AnalyticsLog.Entries)
        {
            // The values come in order: false from the declined dialog, then true from the
            // accepted one.
            Assert.Equal(new object[] { false, true }, AnalyticsLog.Entries.Where(e => e.Name == "resolvedNotificationRequestPopup").Select(e => e.Params["notificationsAccepted"]));
        }
    }

    [Fact]
    public void ThePhonesMenuShowsOnTheTvItsSettingsReachItAndItLeadsBothToPlayerSelect()
    {
        StartOnCast("IKnowHowButton");
        Tap("UIPackSelectScreen(Clone)/MenuButton");
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Screen());
        Assert.IsType<ScreenFlowStateOtherDeviceInPause>(Tv());
        // While casting, the pause menu offers Disconnect and has no Store.
        Assert.NotNull(GameObject.Find("DisconnectButton"));
        Assert.Null(GameObject.Find("StoreButton"));

        // One process drives both screens: what the phone turns off is off on the TV.
        Tap("MusicToggle");
        AudioManager.Singleton().masterMixer.GetFloat("musicVol", out float music);
        // A music volume under -40 on the shared mixer means the toggle turned the music down.
        Assert.True(music < -40f);

        // Online and casual: the players button; a fresh group, so the phone asks for the camera first.
        Tap("PlayerSelectButton");
        Assert.IsType<ScreenFlowStateCameraPermission>(Screen());
        // Player select waits in the phone's stack beneath the camera permission screen.
        Assert.True(ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).ScreenIsInStack<ScreenFlowStateTyperPlayerSelect>());
        Assert.IsType<ScreenFlowStateGuesserPlayerSelect>(Tv());
    }

    // The phone asks for feedback (its answer closes both), the TV tells the players the phone is asking.
    static void AssertFeedbackRequestOnBoth()
    {
        Assert.IsType<ScreenFlowStateFeedbackRequestPopup>(Screen());
        Assert.IsType<ScreenFlowStateFeedbackRequestPopup>(Tv());
        // The typer-only part shows on the phone and is hidden on the TV.
        Assert.True(Play.Shown("PortraitCanvas (Primary)/UIFeedbackRequestPopup(Clone)/Window/TyperOnly"));
        Assert.False(Play.Shown("LandscapeCanvas (Secondary)/UIFeedbackRequestPopup(Clone)/Window/TyperOnly"));
        Assert.Equal("The other player is telling us how the game went.", Play.Text("LandscapeCanvas (Secondary)/UIFeedbackRequestPopup(Clone)/Window/GuesserOnly/Text"));
    }

    [Fact]
    public void ARoundReachesAnalyticsAndEnoughRoundsAskForFeedbackOverTheResults()
    {
        ClearAnalytics();
        Play.FirstRound(_save);
        // The config is overwritten so one round is enough to bring up the feedback request.
        JsonUtility.FromJsonOverwrite("{\"_gameRoundsBeforeShowingFeedbackRequestPopup\":1}", MainController.Singleton().customerSupportConfig);
        Play.Type(Play.Phrase().emojiPhrase[0]);
        Play.Press("ScoredButton");
        // Fast-forwarding past the gameplay timer by 10 s ends the round.
        Play.Fast(GameplayTypingState.Doubleton(SOLBEZODisplayType.Primary).gameplayTimer + 10f);
        Assert.True(ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).ScreenIsInStack<ScreenFlowStateResults>());
        AssertFeedbackRequestOnBoth();
        Tap("RemindMeButton");
        Run(2f);
        Assert.IsType<ScreenFlowStateResults>(Screen());
        Assert.IsType<ScreenFlowStateResults>(Tv());
        // After "Remind me", the popup is no longer due.
        Assert.False(FeedbackRequestChecker.NeedsFeedbackRequestPopup(SOLBEZODisplayType.Primary));
        lock (AnalyticsLog.Entries)
        {
            // Only the TV's end of the round counts for the cohort (the gate of Weltafen's "Complete Round" too).
            Assert.Equal(new[] { "roundStarted", "roundFinished Input 0", "roundFinished Display 1" }, AnalyticsLog.Entries.Where(e => e.Name.StartsWith("round"))
                .Select(e => (e.Name + " " + e.Params.GetValueOrDefault("deviceRole") + " " + e.Params.GetValueOrDefault("totalRoundsFinished")).Trim()));
            // Single makes sure exactly one resolved popup was logged.
            Assert.Equal("FeedbackRequest True", AnalyticsLog.Entries.Where(e => e.Name == "resolvedNotificationRequestPopup").Select(e => e.Params["notificationOrigin"] + " " + e.Params["notificationsAccepted"]).Single());
        }
    }

    [Fact]
    public void ThePlayAgainScreenAsksForFeedbackAfterAWhileAndNoThanksIsFinal()
    {
        Connect.StartOnDeviceHome(_save);
        // A match saved as its deciding round ended.
        CompetitiveModeManager match = CompetitiveModeManager.Singleton();
        // These values set up a saved competitive match sitting on its RoundOver screen, which
        // Continue resumes once the TV connects.
        match.SetTeams(TeamId.Poop, TeamId.Banana);
        match.SetMatchScores(new CompetitiveModeScoreData { scoreTeamA = 2 });
        match.SetTeamRoundScore(3, TeamIndex.TeamA);
        match.SetCachedCompetitiveModeScreen(CompetitiveModeScreen.RoundOver);
        Tap("ChromecastButton");
        Tap("Living Room TV");
        Run(2f);
        Tap("ContinueButton");
        Run(6f);
        Assert.IsType<ScreenFlowStatePlayAgain>(Screen());
        // The feedback request comes up only after five more seconds on the play-again screen.
        Run(5f);
        AssertFeedbackRequestOnBoth();
        Tap("NoThanksButton");
        Run(2f);
        Assert.IsType<ScreenFlowStatePlayAgain>(Screen());
        Assert.IsType<ScreenFlowStateRoundOver>(Tv());
        // After "No thanks", competitive mode no longer needs the popup.
        Assert.False(FeedbackRequestChecker.NeedsFeedbackRequestPopupCompetitiveMode());
    }
}
