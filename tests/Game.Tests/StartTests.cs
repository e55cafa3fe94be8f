/*
 * Starts the game scene on a fresh save folder and checks the first screens: the tutorial video on
 * a first start, the skip confirmation that records it as seen, the no-internet blocker until
 * reachability returns, and the display role on a tvOS start. Screen reads the primary display's
 * state machine. Dispose stops the scene, restores reachability and deletes the folder if it
 * exists.
 */
using System;
using System.IO;
using Host;
using StandIn;
using UnityEngine;
using Xunit;
using static Connect;

// The start as the host runs it: scene "Game" from Game/Settings, frames stepped by hand.
public class StartTests : IDisposable
{
    readonly string _save = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        GameScene.Stop();
        Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Checked first, because only some tests create the folder themselves.
        if (Directory.Exists(_save))
        {
            Directory.Delete(_save, true);
        }
    }

    static State Screen() { return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).GetState(); }

    [Fact]
    public void FirstStartShowsTheVideoThenTheConnectionScreen()
    {
        GameScene.Start(_save, RuntimePlatform.Android);
        Run(1f);
        Assert.IsType<ScreenFlowStateVideoPlayerPopup>(Screen());

        // Running the video's full length lets it end on its own.
        Run(VideoSettings.LengthSeconds);
        Assert.IsType<ScreenFlowStateConnection>(Screen());
        Tap("IKnowHowButton");
        Run(1f);
        Assert.NotNull(GameObject.Find("DeviceHomePage(Clone)"));
        Assert.NotNull(GameObject.Find("PhoneButton"));
        Assert.Null(GameObject.Find("ChromecastButton"));
    }

    [Fact]
    public void SecondStartSkipsTheVideo()
    {
        GameScene.Start(_save, RuntimePlatform.Android);
        Run(1.5f);
        Tap("SkipButton");
        Run(1f);
        // Skipping asks for confirmation; confirming records the video as seen, so the restart
        // below goes straight to connection.
        Assert.IsType<ScreenFlowStateAlertPopup>(Screen());
        Tap("YesButton");
        Run(0.5f);
        Assert.IsType<ScreenFlowStateConnection>(Screen());
        GameScene.Stop();

        GameScene.Start(_save, RuntimePlatform.Android);
        Run(0.5f);
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    void SkipVideo()
    {
        // Writes the watched flag before Start, so these tests begin past the video.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(_save).FullName, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
    }

    [Fact]
    public void NoInternetShowsTheBlockerUntilTheNetworkComesBack()
    {
        SkipVideo();
        // Reachability is a static engine setting, which is why Dispose restores it for later
        // tests.
        Engine.InternetReachability = NetworkReachability.NotReachable;
        GameScene.Start(_save, RuntimePlatform.Android);
        Run(2f);
        Assert.IsType<ScreenFlowStateNoInternet>(Screen());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UINoInternetPopup>());

        // Restoring the network without a restart must clear the blocker within two seconds.
        Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run(2f);
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    [Fact]
    public void AnAppleTvStartsAsTheScreenThatWaitsForAPhone()
    {
        SkipVideo();
        GameScene.Start(_save, RuntimePlatform.tvOS);
        Run(1f);
        // The platform passed to Start decides the product type and, with it, the display role.
        Assert.Equal(SOLBEZOProductType.AppleTV, SOLBEZO.GetIntendedProductType());
        Assert.Equal(SOLBEZODeviceRole.Display, ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIConnectionScreenTV>());
    }
}
