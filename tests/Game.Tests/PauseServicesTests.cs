/*
 * Checks the services around the pause menu as the running game uses them: how a push launch
 * payload chooses the first screen, mailing-list signup sent to a local web server, analytics
 * events per screen, and the single push prompt after a finished game. It reuses PauseTest's
 * seeded folder, Start, Tap and RunUntil. Results are read from the analytics log, from Unity log
 * messages and from the server's own log, and answers that arrive on another thread are awaited
 * with RunUntil instead of a fixed number of frames.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Servers;
using StandIn;
using UnityEngine;
using Xunit;
using static Connect;

// The services around the menu: push launches and prompts, the mailing list, analytics.
public class PauseServicesTests : PauseTest
{
    [Fact]
    public void OpeningTheAppFromAFeedbackReminderOpensThePauseMenu()
    {
        // Set before Start because the payload is read as the app launches.
        Push.LaunchPayload = "{\"origin\":\"feedbackRequest\"}";
        Start();
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Screen());
        Close("UIPauseMenuPopup");
        GameScene.Stop();

        // A payload with another origin leaves startup on the connection screen.
        Push.LaunchPayload = "{\"origin\":\"newPacks\"}";
        Start();
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    [Fact]
    public void AnEmailTypedInThePopupJoinsTheMailingList()
    {
        WebServer web = new WebServer { Log = new StringWriter() };
        // Port 0 lets the OS pick a free port, which web.Port then reports.
        web.Start(0);
        Start();
        // The list address is a private format field on the config; replacing it after Start
        // points requests at the local server, with {1} still filled in by the game.
        typeof(MailingListConfig).GetField("_urlFormat", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(MainController.Singleton().mailingListConfig, "http://127.0.0.1:" + web.Port + "/3.0/lists/{1}/members/");
        List<string> logs = new List<string>();
        // Only messages with this prefix are kept, so other log output cannot satisfy the waits
        // below.
        Application.logMessageReceived += (message, stack, type) => { if (message.StartsWith("MailChimp")) logs.Add(message); };
        Tap("IKnowHowButton");
        Tap("MailingListButton");
        Assert.IsType<ScreenFlowStateMailingListSignupPopup>(Screen());

        // Refused as the form refuses it: nothing is sent, the thanks stay hidden.
        foreach (string refused in new[] { "", "player.example.com" })
        {
            // Each refused input reaches the field, yet the tap neither sends a request nor shows
            // the thanks.
            Assert.True(Pointer.Type(GameObject.Find("EmailInput"), refused));
            Tap("SignUpButton");
        }
        Assert.Null(GameObject.Find("SignedUp"));

        Assert.True(Pointer.Type(GameObject.Find("EmailInput"), "player@example.com"));
        Tap("SignUpButton");
        Assert.NotNull(GameObject.Find("SignedUp"));
        // The result is logged from another thread, so the test waits for it.
        RunUntil(() => logs.Count > 0);
        Assert.Equal(new[] { "MailChimp — Subscribe success" }, logs);
        // The server logs the list and address it accepted, proving the request arrived with the
        // typed address.
        Assert.Equal("[mailing list] emoji-party-news: player@example.com subscribed", web.Log.ToString().Trim());

        // The same address again, with the capitals a phone keyboard gives: the list answers "Member Exists".
        Close("UIMailingListSignupPopup");
        Tap("MailingListButton");
        Assert.True(Pointer.Type(GameObject.Find("EmailInput"), "Player@Example.com"));
        Tap("SignUpButton");
        // The second result is logs[1], so the wait is for a count above one.
        RunUntil(() => logs.Count > 1);
        Assert.Equal("MailChimp — Subscribe error: 400 Bad Request", logs[1]);
        web.Stop();
    }

    [Fact]
    public void EachScreenReachesTheAnalyticsServices()
    {
        ClearAnalytics();
        Start();
        // Crashlytics hears nothing before Firebase's check answers on another thread.
        System.Threading.Thread.Sleep(200);
        Tap("MenuButton");
        Tap("StoreButton");
        List<string> seen;
        // Entries are added from other threads, so the copy is taken under the same lock to get a
        // stable snapshot.
        lock (AnalyticsLog.Entries)
        {
            // Each entry is flattened to "service name params" so the asserts can match by prefix
            // or whole string.
            seen = AnalyticsLog.Entries.Select(e => e.Service + " " + e.Name + " " + string.Join(",", e.Params.Values)).ToList();
        }
        Assert.Contains(seen, e => e.StartsWith("DeltaDNA enterScreen connectionScreen,Input"));
        Assert.Contains(seen, e => e.StartsWith("DeltaDNA enterScreen packSelectScreen,Input"));
        Assert.Contains("Crashlytics Log [GS] ScreenFlowStatePauseMenuPopup", seen);
        Assert.Contains("Crashlytics Log [GS] ScreenFlowStatePackSelect", seen);
        Assert.Contains(seen, e => e.StartsWith("Segment app_launch"));
        // Attribution is off in these build settings.
        Assert.DoesNotContain(seen, e => e.StartsWith("AppsFlyer"));
    }

    [Fact]
    public void AfterAGameThePhoneAsksForPushesOnceWhenItStarts()
    {
        // One finished game recorded in the preferences is what lets this start prompt for pushes.
        File.WriteAllText(Path.Combine(_save, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1,\"TotalGameIDCount\":1}");
        ClearAnalytics();
        Start();
        Run(1f);
        Assert.IsType<ScreenFlowStateConnection>(Screen());
        Assert.True(PushNotificationHelper.GetPushNotificationsDeclined());
        GameScene.Stop();

        // The log is not cleared between the two starts, so a single matching event proves the
        // second start did not prompt again.
        Start();
        Run(1f);
        lock (AnalyticsLog.Entries)
        {
            Assert.Equal(new[] { "ConnectionScreen_FirstProactivePrompt" },
                AnalyticsLog.Entries.Where(e => e.Name == "resolvedNotificationRequestPopup").Select(e => e.Params["notificationOrigin"]));
        }
    }
}
