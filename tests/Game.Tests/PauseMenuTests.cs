/*
 * Drives the running game through its pause menu and the popups it opens. PauseTest gives each
 * test a fresh temporary save folder whose saved preferences already mark the tutorial video as
 * watched, so startup lands on the connection screen. Each test calls Start, which boots the scene
 * and runs a second of frames, then taps buttons by hierarchy path and checks the screen-flow
 * state with Screen. Tests of persistence stop the scene and call Start again on the same folder,
 * so only values written to saved preferences survive. Dispose stops the scene, resets the static
 * Push settings and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static Connect;

// The game as the host starts it on a phone that has seen the video, frames stepped by hand.
public abstract class PauseTest : IDisposable
{
    /// <summary>
    /// A GUID makes the folder unique per test instance, so no two tests share saved preferences.
    /// </summary>
    protected readonly string _save = Path.Combine(Path.GetTempPath(), "pause-tests-" + Guid.NewGuid().ToString("N"));

    protected PauseTest()
    {
        Directory.CreateDirectory(_save);
        // This key is what skips the first-start video; without it Start would stop on the video
        // popup, as StartTests shows.
        File.WriteAllText(Path.Combine(_save, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
    }

    public virtual void Dispose()
    {
        GameScene.Stop();
        // Push.Allowed and Push.LaunchPayload are static, so a value set by one test would carry
        // into the next without this reset.
        Push.Allowed = false;
        Push.LaunchPayload = null;
        // Recursive, because the game writes its preferences back into this folder during play.
        Directory.Delete(_save, true);
    }

    protected void Start(RuntimePlatform platform = RuntimePlatform.Android)
    {
        GameScene.Start(_save, platform);
        // One simulated second lets startup popups and transitions settle before the test reads
        // the screen.
        Run(1f);
    }

    // Frames until the condition holds, for answers that come from another thread (at most 10 seconds).
    protected static void RunUntil(Func<bool> done)
    {
        // 1000 passes of one 60 Hz frame plus a 10 ms sleep give about ten seconds of wall time;
        // the sleep lets the other thread deliver its answer.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Engine.Step(1f / 60f);
            System.Threading.Thread.Sleep(10);
        }
        // Checked again after the loop, so a timeout fails the test instead of falling through.
        Assert.True(done());
    }

    protected static State Screen() { return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).GetState(); }

    protected static void Tap(string name)
    {
        // The name is the assert message, so a failed tap reports which path was missing or
        // untappable.
        Assert.True(Pointer.Tap(GameObject.Find(name)), name);
        // A second of frames after every tap lets the popup it opens appear before the next Find.
        Run(1f);
    }

    /// <summary>
    /// Popups are instantiated prefabs, hence "(Clone)", and each one's close button sits at this
    /// fixed path inside it.
    /// </summary>
    protected static void Close(string popup) { Tap(popup + "(Clone)/ScrollRect/Content/Window/CloseButton"); }
}

// The pause menu from the connection screen.
public class PauseMenuTests : PauseTest
{
    static string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }

    [Fact]
    public void TheMenuShowsTheVersionAndUserAndOpensItsSubMenus()
    {
        Start();
        Tap("MenuButton");
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Screen());
        Assert.Equal("VERSION " + Application.version, Text("Version"));
        Assert.Equal("USER ID\n" + AnalyticsManager.Singleton().GetUserID(), Text("UserId"));
        // Offline on the connection screen: the store, not the online or in-game buttons.
        Assert.NotNull(GameObject.Find("StoreButton"));
        // GameObject.Find returns null for absent or inactive objects, so these asserts also pass
        // for buttons that exist but are hidden here.
        Assert.Null(GameObject.Find("DisconnectButton"));
        Assert.Null(GameObject.Find("EndRoundButton"));
        Assert.Null(GameObject.Find("QuitButton"));
        Assert.Null(GameObject.Find("PlayerSelectButton"));

        Tap("DataButton");
        Assert.IsType<ScreenFlowStatePauseMenuDataPopup>(Screen());
        Assert.NotNull(GameObject.Find("ClearHistoryButton"));
        Assert.Null(GameObject.Find("RestorePurchasesButton"));
        Close("UIPauseMenuDataPopup");
        Tap("InfoButton");
        Assert.IsType<ScreenFlowStatePauseMenuInfoPopup>(Screen());
        Close("UIPauseMenuInfoPopup");
        // The sub-popups are closed first, which returns to the pause menu; closing that returns
        // to the connection screen.
        Close("UIPauseMenuPopup");
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    [Fact]
    public void MusicSoundAndGiphyTogglesAreSaved()
    {
        Start();
        Tap("MenuButton");
        // One tap on each toggle turns it off from its default, which the restart below confirms.
        Tap("MusicToggle");
        Tap("SfxToggle");
        Tap("GiphyToggle");
        AudioManager.Singleton().masterMixer.GetFloat("musicVol", out float music);
        AudioManager.Singleton().masterMixer.GetFloat("sfxVol", out float sfx);
        // Below -40 the mixer groups are muted rather than merely lowered; the exact muted level
        // is not pinned.
        Assert.True(music < -40f && sfx < -40f);
        Assert.False(GiphyManager.Singleton.IsGiphyEnabled());
        Close("UIPauseMenuPopup");
        // Stopping and restarting on the same folder proves the toggles reached saved preferences,
        // not only memory.
        GameScene.Stop();

        Start();
        // The three keys summed to 0 means each one is 0, since any key still at 1 would make the
        // sum at least 1.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled") + PlayerPrefs.GetInt("SfxEnabled") + PlayerPrefs.GetInt("GiphyEnabled"));
        Tap("MenuButton");
        // Tapping the switch inside the toggle also flips it, back to 1.
        Tap("MusicToggle/MusicSwitch");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicEnabled"));
    }

    [Fact]
    public void TheLanguageChosenIsKept()
    {
        Start();
        Tap("MenuButton");
        // Pointer.Choose picks the option by its label and returns whether it was found.
        Assert.True(Pointer.Choose(GameObject.Find("LanguageDropdown"), "Español"));
        Close("UIPauseMenuPopup");
        GameScene.Stop();

        Start();
        Assert.Equal("Español", PlayerPrefs.GetString("Language"));
        Tap("MenuButton");
        // Index 1 is where that label sits in the dropdown's options, so the restored language is
        // also shown as selected.
        Assert.Equal(1, GameObject.Find("LanguageDropdown").GetComponent<TMP_Dropdown>().value);
    }

    [Fact]
    public void TheStoreOpensOfflineAndTheMainMenuLeadsBack()
    {
        Start();
        Tap("MenuButton");
        Tap("StoreButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        // The pack select screen has its own menu button, and its main menu entry leads back to
        // connection.
        Tap("UIPackSelectScreen(Clone)/MenuButton");
        Tap("MainMenuButton");
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    [Fact]
    public void CreditsLegalAndSupportOpenTheirPagesAndLinks()
    {
        Start();
        Tap("MenuButton");
        Tap("InfoButton");
        Tap("CreditsButton");
        Assert.IsType<ScreenFlowStateCreditsPopup>(Screen());
        Close("UICreditsPopup");

        Tap("LegalButton");
        Tap("TermsButton");
        Assert.IsType<ScreenFlowStateLegalTermsOfServicePopup>(Screen());
        // These taps open links rather than screens; Engine.OpenedUrls records them in order for
        // the checks at the end.
        Tap("GooglePlayTerms");
        Tap("LawyerEmail");
        Close("UILegalTermsOfServicePopup");
        Tap("PrivacyButton");
        Tap("PrivacyPolicy");
        Close("UILegalPrivacyPolicyPopup");
        Close("UILegalPopup");

        Tap("FeedbackButton");
        Tap("IssueButton");
        Tap("ComplimentButton");
        Tap("WebsiteButton");
        // The legal links come first in tap order; the feedback taps then open the support page
        // three times in all, and the website button's link is last.
        Assert.Equal(new[] { "https://play.google.com/intl/en-us_us/about/play-terms.html", "mailto:counsel@lawfirm.example",
            "https://www.studio.example/legal" }, Engine.OpenedUrls.Take(3));
        Assert.Equal(3, Engine.OpenedUrls.Count(u => u == "https://www.support.example/in-app-support-feedback"));
        Assert.Equal("https://www.studio.example/", Engine.OpenedUrls.Last());
    }

    [Fact]
    public void NewPackNotificationsTurnOnWhenAllowedAndOffAgain()
    {
        Start();
        Tap("MenuButton");
        Tap("NotificationsToggle");
        // The game's own request popup comes before any system prompt.
        Assert.IsType<ScreenFlowStatePushNotificationRequestPopup_NewPacks>(Screen());
        // Not allowed by the player when the system asks: the failure popup, and closing it leaves them off.
        Tap("AcceptButton");
        Assert.IsType<ScreenFlowStatePushNotificationFailurePopup_NewPacks>(Screen());
        Tap("UIPushNotificationFailurePopup_NewPacks(Clone)/Window/CloseButton");
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Screen());
        Assert.True(PushNotificationHelper.GetPushNotificationsDeclined());
        Assert.False(PushNotificationHelper.WillReceiveNewPackNotifications());

        // Refused again, then allowed in the device's settings: back in the app, the failure popup closes and opts in.
        Tap("NotificationsToggle");
        Tap("AcceptButton");
        Tap("UIPushNotificationFailurePopup_NewPacks(Clone)/Window/SettingsButton");
        // Pausing and resuming stands for leaving for the device settings and coming back;
        // permission is granted while paused so the resume handling sees it.
        Engine.Pause(true);
        Push.Allowed = true;
        Engine.Pause(false);
        Run(1f);
        Assert.True(PushNotificationHelper.WillReceiveNewPackNotifications());
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Screen());
        // The switch's slider mirrors the setting: 1 on, 0 off.
        Assert.Equal(1f, GameObject.Find("NotificationsSwitch").GetComponent<UnityEngine.UI.Slider>().value);
        Tap("NotificationsToggle");
        Assert.False(PushNotificationHelper.WillReceiveNewPackNotifications());
        Assert.Equal(0f, GameObject.Find("NotificationsSwitch").GetComponent<UnityEngine.UI.Slider>().value);
    }
}
