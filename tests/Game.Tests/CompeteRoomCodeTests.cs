/*
 * Runs two Device processes joined through one PhotonRelay. Device a opens a room; device b types
 * the five-letter code read from a's output, picks competitive mode and changes team A. Each check
 * waits for text in the other device's output, so it passes only once the change has crossed the
 * relay.
 */
using System.Text.RegularExpressions;
using Servers;
using Xunit;

// Competitive team setup between two phones over the Photon relay (two host processes), each with its own match record.
public class CompeteRoomCodeTests
{
    [Fact]
    public void TheWheelOnTheGuesserPhoneHandsTheTyperPhoneToTheTeamThatWon()
    {
        PhotonRelay relay = new PhotonRelay();
        relay.Start(0);
        using (Device a = new Device(relay.Port, "IPhonePlayer"))
        using (Device b = new Device(relay.Port, "Android"))
        {
            a.Send("wait 1", "tap IKnowHowButton", "wait 1", "tap PhoneButton");
            string code = Regex.Match(a.WaitFor("RoomCode \""), "RoomCode \"([A-Z]{5})\"").Groups[1].Value;
            b.Send("wait 1", "tap IKnowHowButton", "wait 1", "tap SummonKeyboardButton", "wait 0.5", "type CodeInput " + code, "wait 0.5", "tap SubmitButton");
            b.WaitFor("UIChooseModePopup(Clone)", 60f);
            b.Send("wait 1", "tap CompetitiveButton", "tap ChooseButton");
            b.WaitFor("TeamsReadyButton");
            b.Send("tap ChangeTeamAButton");
            string team = Regex.Match(b.WaitFor("Name \"TEAM"), "Name \"(TEAM [A-Z ]+)\"").Groups[1].Value;
            a.WaitFor("Name \"" + team + "\"");

            b.Send("tap TeamsReadyButton");
            // Device a is the one showing the TV side of the pass-phone screen, so the winner is
            // read there and must also reach b.
            string winner = Regex.Match(a.WaitFor("UIPassPhoneScreenTV(Clone)"), "Name \"([A-Z ]+)\"").Groups[1].Value;
            b.WaitFor("Name \"" + winner + "\"");
            b.Send("tap TeamReadyButton");
            string header = b.WaitFor("UITyperPlayerSelectScreen(Clone)");
            // The emoji tag in b's next header, upper-cased, must equal the winner with its spaces
            // dropped; for example, a winner shown as TEAM X matches a tag of teamx.
            Assert.Equal(winner.Replace(" ", ""), Regex.Match(header, "TeamEmoji <(\\w+)>").Groups[1].Value.ToUpper());
        }
        relay.Stop();
    }
}
