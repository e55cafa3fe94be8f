using System;
using System.IO;
using Host;
using StandIn;
using UnityEngine;
using Xunit;
using static Connect;

// Steps a started game the way the host does, and brings it to a connection (for the tests that build on one).
public static class Connect
{
    public static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60f; i++)
        {
            Engine.Step(1f / 60f);
        }
    }

    public static void Tap(string name) { Assert.True(Pointer.Tap(GameObject.Find(name)), name); }

    public static State Screen(SOLBEZODisplayType display) { return ScreenFlowStateMachine.Doubleton(display).GetState(); }

    // Forgets what the analytics services were sent so far.
    public static void ClearAnalytics()
    {
        lock (AnalyticsLog.Entries)
        {
            AnalyticsLog.Entries.Clear();
        }
    }

    // An iPhone past the video on the device picker.
    public static void StartOnDeviceHome(string save, RuntimePlatform platform = RuntimePlatform.IPhonePlayer)
    {
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(save).FullName, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
        GameScene.Start(save, platform);
        Run(1f);
        Tap("IKnowHowButton");
        Run(1f);
    }

    // The phone picks the stand-in Chromecast (the phone types on the primary display, the TV guesses on the secondary),
    // then casual mode.
    public static void StartOnCast(string save)
    {
        StartOnDeviceHome(save);
        Tap("ChromecastButton");
        Run(1f);
        Tap("Living Room TV");
        Run(3f);
        ChooseCasual();
    }

    // Competitive mode is available, so a connection first asks the phone for a mode: casual (chosen at first), its
    // splash on the TV, then pack select.
    public static void ChooseCasual()
    {
        Tap("ChooseButton");
        Run(3f);
    }
}

// A phone and its TV in one process (Chromecast, AirPlay: the TV is the second display), and a TV waiting for a phone.
public class ConnectTests : IDisposable
{
    readonly string _save = Path.Combine(Path.GetTempPath(), "connect-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        AirPlay.SetMirroring(false);
        Run(0.1f);
        GameScene.Stop();
        if (Directory.Exists(_save))
        {
            Directory.Delete(_save, true);
        }
    }

    static void AssertBothDisplaysOnPackSelect(SOLBEZOConnectionType type)
    {
        Assert.Equal(type, SOLBEZO.GetActiveConnectionType());
        Assert.Equal(2, Display.displays.Length);
        Assert.NotNull(SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary));
        ScreenFlowStateMachine tv = ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary);
        Assert.Equal(SOLBEZODeviceRole.Display, tv.deviceRole);
        Assert.Equal(SOLBEZODeviceRole.Input, ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole);
        Assert.IsType<ScreenFlowStatePackSelect>(Screen(SOLBEZODisplayType.Primary));
        Assert.IsType<ScreenFlowStatePackSelect>(tv.GetState());
        Assert.NotNull(GameObject.Find("UIPackSelectScreenTV(Clone)"));
    }

    [Fact]
    public void PickingTheChromecastPutsTheGuesserOnTheTv()
    {
        StartOnCast(_save);
        AssertBothDisplaysOnPackSelect(SOLBEZOConnectionType.Cast);
    }

    [Fact]
    public void TurningOnMirroringConnectsOverAirplay()
    {
        StartOnDeviceHome(_save);
        Tap("AirplayButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateConnection>(Screen(SOLBEZODisplayType.Primary));

        AirPlay.SetMirroring(true);
        Run(3f);
        ChooseCasual();
        AssertBothDisplaysOnPackSelect(SOLBEZOConnectionType.Airplay);
    }

    static void TapInPauseMenu(string button)
    {
        Transform window = UnityEngine.Object.FindObjectOfType<UIPauseMenuPopup>().transform.Find("ScrollRect/Content/Window");
        Assert.True(Pointer.Tap(window.Find(button).gameObject), button);
    }

    [Fact]
    public void WhenThePhoneLeavesItsMenuTheTvGoesBackToItsScreen()
    {
        StartOnCast(_save);
        Tap("MenuButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateOtherDeviceInPause>(Screen(SOLBEZODisplayType.Secondary));

        TapInPauseMenu("CloseButton");
        Run(2f);
        Assert.IsType<ScreenFlowStatePackSelect>(Screen(SOLBEZODisplayType.Secondary));
    }

    [Fact]
    public void DisconnectingEndsTheCastSessionAndTheTvScreen()
    {
        StartOnCast(_save);
        Tap("MenuButton");
        Run(1f);
        TapInPauseMenu("DisconnectButton");
        Run(1f);
        Tap("YesButton");
        Run(2f);
        Assert.IsType<ScreenFlowStateConnection>(Screen(SOLBEZODisplayType.Primary));
        Assert.Null(GameObject.Find("UIPackSelectScreenTV(Clone)"));
        Assert.Single(Display.displays);
    }

    [Fact]
    public void AnAirplayDisconnectWaitsForMirroringToEnd()
    {
        StartOnDeviceHome(_save);
        AirPlay.SetMirroring(true);
        Run(3f);
        ChooseCasual();
        Tap("MenuButton");
        Run(1f);
        TapInPauseMenu("DisconnectButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateAirplayDisconnectPopup>(Screen(SOLBEZODisplayType.Primary));

        AirPlay.SetMirroring(false);
        Run(2f);
        Assert.IsType<ScreenFlowStateConnection>(Screen(SOLBEZODisplayType.Primary));
        Assert.Null(GameObject.Find("UIPackSelectScreenTV(Clone)"));
    }
}
