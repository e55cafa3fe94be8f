using System;
using System.IO;
using Host;
using Xunit;
using static Connect;

// The connection help on the phone's device list: the help button opens the help and its per-device pages, an AirPlay
// pick the mirroring how-to.
public class ConnectHelpTests : IDisposable
{
    readonly string _save = Path.Combine(Path.GetTempPath(), "connect-help-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        GameScene.Stop();
        if (Directory.Exists(_save))
        {
            Directory.Delete(_save, true);
        }
    }

    [Fact]
    public void TheHelpButtonOpensTheHelpAndItsAppleTvAndChromecastPages()
    {
        StartOnDeviceHome(_save);
        Tap("ChromecastButton");
        Run(1f);
        Tap("DontSeeButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateConnectionHelpPopup>(Screen(SOLBEZODisplayType.Primary));

        Tap("AppleTV4HelpButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateAppleTV4ConnectingHelpPopup>(Screen(SOLBEZODisplayType.Primary));
        Tap("UIAppleTV4ConnectingHelpPopup(Clone)/ScrollRect/Content/Window/CloseButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateConnectionHelpPopup>(Screen(SOLBEZODisplayType.Primary));
        Tap("ChromecastHelpButton");
        Run(1f);
        Assert.IsType<ScreenFlowStateChromecastConnectingHelpPopup>(Screen(SOLBEZODisplayType.Primary));
    }

    // The game lists no AirPlay receiver itself (iOS picks it), so the test reports one as matchmaking would.
    [Fact]
    public void PickingAnAirplayReceiverOpensTheMirroringHowTo()
    {
        StartOnDeviceHome(_save);
        Tap("ChromecastButton");
        Run(1f);
        SOLBEZOMatchmakingManager.OnDeviceAdded(new SOLBEZODiscoveredDevice(new SOLBEZODiscoveredDeviceOption("airplayID0", "AirPlay", "", 0,
            SOLBEZOConnectionType.Airplay, SOLBEZOProductType.Airplay)));
        Run(1f);
        Tap("AirPlay");
        Run(1f);
        Assert.IsType<ScreenFlowStateAirplayHowToPopup>(Screen(SOLBEZODisplayType.Primary));
    }
}
