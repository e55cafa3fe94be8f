using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

// An Apple TV and an iPhone over MultiPeer: two host processes that find each other on loopback.
public class ConnectMultiPeerTests
{
    public ConnectMultiPeerTests()
    {
        // Discovery ports of this run's own (the hosts inherit the setting), so no other run's devices are found.
        using UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        Environment.SetEnvironmentVariable("MULTIPEER_PORT", (((IPEndPoint)probe.Client.LocalEndPoint).Port & ~7).ToString());
    }

    // The TV waits on its screen; the phone finds it in its device list and picks it, then casual mode after the sync.
    static void PickTheTv(Device tv, Device phone)
    {
        tv.WaitFor("Open the app on your phone and pick this screen to play.");
        phone.Send("wait 1", "tap IKnowHowButton", "wait 1", "tap ChromecastButton");
        phone.WaitFor("Name \"StandIn Device\"");
        phone.Send("wait 1", "tap StandIn Device");
        phone.WaitFor("UIChooseModePopup(Clone)", 60f);
        phone.Send("wait 1", "tap ChooseButton");
    }

    [Fact]
    public void AnAppleTvWaitsForAPhoneAndBothReachPackSelect()
    {
        using Device tv = new Device(0, "tvOS");
        using Device phone = new Device(0, "IPhonePlayer");
        PickTheTv(tv, phone);
        tv.WaitFor("UIPackSelectScreenTV(Clone)", 60f);
        phone.WaitFor("UIPackSelectScreen(Clone)", 60f);
    }

    [Fact]
    public void WhenTheTvQuitsThePhoneSeesItGoAndWaitsForIt()
    {
        using Device tv = new Device(0, "tvOS");
        using Device phone = new Device(0, "IPhonePlayer");
        PickTheTv(tv, phone);
        tv.WaitFor("UIPackSelectScreenTV(Clone)", 60f);

        tv.Send("quit");
        phone.WaitFor("Finding \"Trying to find StandIn Device\"");
    }
}
