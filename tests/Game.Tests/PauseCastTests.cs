using System.Linq;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

// A phone typing with the TV as its second display (Chromecast), the TV in the same process.
public class PauseCastTests : PauseTest
{
    static State Tv() { return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary).GetState(); }

    void StartOnCast(string opening)
    {
        Start(RuntimePlatform.IPhonePlayer);
        Tap(opening);
        Tap("ChromecastButton");
        Tap("Living Room TV");
        Run(2f);
        Connect.ChooseCasual();
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
    }

    public override void Dispose()
    {
        Plugins.DialogYes = true;
        base.Dispose();
    }

    [Fact]
    public void ThePackSelectSlideoutAsksForPushesWhileTheTvWaits()
    {
        lock (AnalyticsLog.Entries)
        {
            AnalyticsLog.Entries.Clear();
        }
        // Two rounds finished in this game open the slideout when the game goes on after a new start.
        StartOnCast("IKnowHowButton");
        PlayerCohortManager.Singleton().RoundFinished(out bool changed);
        PlayerCohortManager.Singleton().RoundFinished(out changed);
        GameScene.Stop();
        StartOnCast("LetsPlayButton");
        Run(1f);
        Assert.Equal(PackSelectPushNotificationSlideout.State.Open, PackSelectPushNotificationSlideout.Doubleton(SOLBEZODisplayType.Primary).state);
        Plugins.DialogYes = false;
        Tap("OptInButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        Assert.Equal(PackSelectPushNotificationSlideout.State.Open, PackSelectPushNotificationSlideout.Doubleton(SOLBEZODisplayType.Primary).state);

        Plugins.DialogYes = true;
        Assert.True(Pointer.Tap(GameObject.Find("OptInButton")));
        Engine.Step(1f / 60f);
        Assert.IsType<ScreenFlowStateNativeMobilePushRequestStepOnePopup>(Screen());
        Assert.IsType<ScreenFlowStateOtherDeviceInNativeDialoguePopup>(Tv());
        Run(1f);
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
        Assert.Equal(PackSelectPushNotificationSlideout.State.Disabled, PackSelectPushNotificationSlideout.Doubleton(SOLBEZODisplayType.Primary).state);
        lock (AnalyticsLog.Entries)
        {
            Assert.Equal(new object[] { false, true }, AnalyticsLog.Entries.Where(e => e.Name == "resolvedNotificationRequestPopup").Select(e => e.Params["notificationsAccepted"]));
        }
    }

    [Fact]
    public void ThePhonesMenuShowsOnTheTvAndItsSettingsReachIt()
    {
        StartOnCast("IKnowHowButton");
        Tap("UIPackSelectScreen(Clone)/MenuButton");
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Screen());
        Assert.IsType<ScreenFlowStateOtherDeviceInPause>(Tv());
        Assert.NotNull(GameObject.Find("DisconnectButton"));
        Assert.Null(GameObject.Find("StoreButton"));

        // One process drives both screens: what the phone turns off is off on the TV.
        Tap("MusicToggle");
        AudioManager.Singleton().masterMixer.GetFloat("musicVol", out float music);
        Assert.True(music < -40f);
    }
}
