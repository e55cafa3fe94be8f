/*
 * Drives separate host processes that connect through a Photon relay run by the test, and checks
 * what each device shows. Send queues scripted steps (waits, taps, typing, network on and off,
 * quit), and WaitFor blocks until the device reports the given text. HostCode makes device A host
 * and reads its five-letter room code. EnterCode types that code on another device, ChooseCasual
 * answers that device's mode popup, and ConnectByCode chains all three. One relay is started in
 * the constructor and stopped in Dispose for each test, and every device is created against its
 * Port.
 */
using System;
using System.Text.RegularExpressions;
using Servers;
using Xunit;

// Two phones over the Photon relay by room code (two host processes), and what goes wrong between them.
public class ConnectRoomCodeTests : IDisposable
{
    /// <summary>
    /// One relay per test instance, so rooms made in one test are never seen by another.
    /// </summary>
    readonly PhotonRelay _relay = new PhotonRelay();

    public ConnectRoomCodeTests()
    {
        // Started with 0; the devices then connect to whatever Port the relay reports.
        _relay.Start(0);
    }

    public void Dispose()
    {
        _relay.Stop();
    }

    // Phone A taps Phone and shows a code; the code of the room it made.
    static string HostCode(Device a)
    {
        a.Send("wait 1", "tap IKnowHowButton", "wait 1", "tap PhoneButton");
        // The capture takes exactly five capital letters after RoomCode "; if nothing matches,
        // Groups[1].Value is an empty string, which the first test's pattern assertion would
        // reject.
        return Regex.Match(a.WaitFor("RoomCode \""), "RoomCode \"([A-Z]{5})\"").Groups[1].Value;
    }

    static void EnterCode(Device b, string code)
    {
        // The short waits give each screen time to open before the next tap or the typing reaches
        // it.
        b.Send("wait 1", "tap IKnowHowButton", "wait 1", "tap SummonKeyboardButton", "wait 0.5", "type CodeInput " + code, "wait 0.5", "tap SubmitButton");
    }

    // Competitive mode is available: the typer is asked for a mode first and picks casual.
    static void ChooseCasual(Device b)
    {
        b.WaitFor("UIChooseModePopup(Clone)", 60f);
        b.Send("wait 1", "tap ChooseButton");
    }

    // A hosts, B types the code: after the session sync both are on pack select (A guesses, B types).
    static void ConnectByCode(Device a, Device b)
    {
        // HostCode runs first, so the room exists before B types its code.
        EnterCode(b, HostCode(a));
        ChooseCasual(b);
        a.WaitFor("UIPackSelectScreen", 60f);
        b.WaitFor("UIPackSelectScreen(Clone)", 60f);
    }

    [Fact]
    public void TheRoomCodeConnectsTwoPhonesAndAThirdFindsTheRoomFull()
    {
        using Device a = new Device(_relay.Port, "IPhonePlayer");
        using Device b = new Device(_relay.Port, "Android");
        // Same steps as ConnectByCode, split up so the code stays in scope for the third device.
        string code = HostCode(a);
        Assert.Matches("^[A-Z]{5}$", code);
        EnterCode(b, code);
        ChooseCasual(b);
        a.WaitFor("UIPackSelectScreen", 60f);
        b.WaitFor("UIPackSelectScreen(Clone)", 60f);

        using Device c = new Device(_relay.Port, "Android");
        // A third device with the same code, after two have joined, is turned away with the
        // full-room title.
        EnterCode(c, code);
        c.WaitFor("Title \"That game is full\"");
    }

    [Fact]
    public void ACodeWithNobodyBehindItShowsItsError()
    {
        using Device a = new Device(_relay.Port, "IPhonePlayer");
        using Device b = new Device(_relay.Port, "Android");
        string code = HostCode(a);
        // A leaves its room by going back to the home page before B types the code, so the code no
        // longer leads to a host.
        a.Send("wait 1", "tap BackButton");
        a.WaitFor("DeviceHomePage(Clone)");
        EnterCode(b, code);
        b.WaitFor("Header \"ERROR - 343\"");

        // After the first error, B continues and submits a made-up code, which brings up a
        // different error header.
        b.Send("wait 1", "tap ContinueButton", "wait 1", "type CodeInput BBBBB", "wait 0.5", "tap SubmitButton");
        b.WaitFor("Header \"ERROR - 32758\"");
        b.Send("wait 1", "tap SupportButton");
        // The support button opens a link, which the host reports as an OpenURL line.
        b.WaitFor("OpenURL ");
    }

    [Fact]
    public void WhenThePeerDropsTheGameWaitsAndResumes()
    {
        using Device a = new Device(_relay.Port, "IPhonePlayer");
        using Device b = new Device(_relay.Port, "Android");
        ConnectByCode(a, b);

        // B goes offline while both are on pack select; A shows the reconnecting popup and keeps
        // waiting instead of disconnecting.
        b.Send("network off");
        a.WaitFor("UIReconnectingPopupPUN(Clone)");
        // B comes back after two seconds, and both must reach pack select again.
        b.Send("wait 2", "network on");
        a.WaitFor("UIPackSelectScreen", 60f, "UIReconnectingPopupPUN");
        b.WaitFor("UIPackSelectScreen(Clone)", 60f, "UIReconnectingPopupPUN");
    }

    [Fact]
    public void AnotherAppVersionAsksForTheUpdate()
    {
        using Device a = new Device(_relay.Port, "IPhonePlayer");
        using Device b = new Device(_relay.Port, "Android", "--compatibility-version 0.9");
        EnterCode(b, HostCode(a));
        // Each side shows the other's version: A sees B's 0.9 and B sees A's 1.0.
        a.WaitFor("Version \"VER 0.9\"", 60f);
        b.WaitFor("Version \"VER 1.0\"");

        b.Send("wait 1", "tap UpdateButton");
        b.WaitFor("OpenURL ");
    }

    [Fact]
    public void DisconnectingFromThePauseMenuTakesBothBackToTheConnectionScreen()
    {
        using Device a = new Device(_relay.Port, "IPhonePlayer");
        using Device b = new Device(_relay.Port, "Android");
        ConnectByCode(a, b);

        // B disconnects through the pause menu's confirmation; B lands on the mobile connection
        // screen and A is offered LetsPlay again, which leads back to the Phone button.
        b.Send("tap MenuButton", "wait 1", "tap DisconnectButton", "wait 1", "tap YesButton");
        b.WaitFor("UIConnectionScreenMobile(Clone)");
        a.WaitFor("LetsPlayButton");
        a.Send("wait 1", "tap LetsPlayButton");
        a.WaitFor("PhoneButton");
    }
}
