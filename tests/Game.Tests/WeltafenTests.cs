/*
 * End-to-end xunit tests that drive the game's Weltafen account, challenge and prize screens frame
 * by frame against a local server on port 4000. They check both the UI state and what that server
 * writes to a shared log. Each test gets a fresh server from the constructor, then builds its
 * scenario from layered helpers: Run and Until step the engine, At waits for a page, and Find,
 * Tap, Type and Text reach widgets by page and name. SignUp, LogIn, SignedIn, Join and WinThree
 * chain those helpers into whole flows. Mails reads the server's log, and Verify calls the server
 * directly, so mail is checked without a mailbox. Start collects save folders in _saves, and
 * Dispose deletes them and resets the engine and plugin statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Host;
using StandIn;
using TMPro;
using UnityEngine;
using Weltafen;
using Xunit;

// Weltafen (Weltafen) from the start, against the stand-in server on localhost:4000 (VsConfig's Local build).
public class WeltafenTests : IDisposable
{
    /// <summary>
    /// The one account every test uses; Mails and Verify build their pattern and query from Email,
    /// and Password has seven characters, enough for the sign-up form's six-character minimum
    /// asserted near the end.
    /// </summary>
    const string Email = "ann@example.com", Password = "secret1";
    /// <summary>
    /// Static and shared by all tests; used by Verify and to follow the password-reset link
    /// straight to the server.
    /// </summary>
    static readonly HttpClient Http = new HttpClient();
    /// <summary>
    /// Save folders in creation order; Start with sameDevice reuses the last one, and Dispose
    /// deletes every one of them.
    /// </summary>
    readonly List<string> _saves = new List<string>();
    /// <summary>
    /// Collects the server's log lines (mails, sessions, events). Each server made by Serve writes
    /// here, so counts cover the whole test, across restarts.
    /// </summary>
    readonly StringWriter _log = new StringWriter();
    /// <summary>
    /// Replaced on each Serve call, so it is always the running server; Dispose stops only that
    /// one.
    /// </summary>
    Servers.WeltafenServer _server;

    /// <summary>
    /// Every test begins on the server's own seed; a test that needs a changed seed calls Serve
    /// again, which stops this server first.
    /// </summary>
    public WeltafenTests()
    {
        Serve();
    }

    public void Dispose()
    {
        // The game is stopped before its server. The plugin and device values are static members,
        // so resetting them here keeps one test's permissions, picked date or location from
        // reaching the next.
        GameScene.Stop();
        _server.Stop();
        Plugins.Permissions.Clear();
        // The birthday the date picker hands back; TheSignUpFormSendsNothingUntilEveryFieldIsRight
        // sets it to today, which the form refuses.
        Plugins.PickedDate = new DateTime(2000, 1, 1);
        DeviceSettings.Latitude = DeviceSettings.Longitude = 0f;
        // Deletes each save folder recursively, including the PlayerPrefs.json and save data
        // written into it.
        _saves.ForEach(s => Directory.Delete(s, true));
    }

    // The server on its own seed, or on the test's: that seed with one text replaced.
    void Serve(string from = null, string to = null)
    {
        // The old server is stopped first so port 4000 is free for the new one.
        _server?.Stop();
        // A temp file with a unique name, made only when a replacement is asked for; with from
        // null the seed stays null and the server uses its own.
        string seed = from == null ? null : Path.Combine(Path.GetTempPath(), "weltafen-seed-" + Guid.NewGuid().ToString("N") + ".json");
        if (seed != null)
        {
            // string.Replace swaps every occurrence of from. Whitespace and quotes must match the
            // embedded seed exactly, or the file is written unchanged. For example,
            // AnSdkOlderThanTheServersMinimumMustBeUpdated turns each quoted "2.0.0" into "2.0.1".
            File.WriteAllText(seed, new StreamReader(typeof(Servers.WeltafenServer).Assembly.GetManifestResourceStream("weltafen-seed.json")).ReadToEnd().Replace(from, to));
        }
        _server = new Servers.WeltafenServer(seed) { Log = _log };
        _server.Start(4000);
        if (seed != null)
        {
            // The seed file is removed once the server has started, so nothing is left in the temp
            // folder.
            File.Delete(seed);
        }
    }

    // A phone (Android) that has seen the intro video; a new device unless the save of the last start is kept.
    void Start(bool sameDevice = false, RuntimePlatform platform = RuntimePlatform.Android)
    {
        // With sameDevice the last folder is reused as it was saved, including whatever the
        // previous run stored there; calling it that way before any Start would make Last() throw
        // on the empty list.
        if (!sameDevice)
        {
            _saves.Add(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "weltafen-" + Guid.NewGuid().ToString("N"))).FullName);
            // Only a new folder gets this prefs file; a kept folder holds whatever the previous
            // run saved.
            File.WriteAllText(Path.Combine(_saves.Last(), "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
        }
        GameScene.Start(_saves.Last(), platform);
        // Until fails the test if the manager has not initialized within 20 real seconds.
        Until(() => VersusManager.Singleton != null && VersusManager.Singleton.IsInitialized);
        Run(0.5f);
    }

    static void Run(float seconds)
    {
        // Runs seconds × 60 frames of 1/60 s each: 0.5 gives 30 frames, and 29 gives 1740 frames,
        // 29 s of game time.
        for (int i = 0; i < seconds * 60f; i++)
        {
            Engine.Step(1f / 60f);
            // The short sleep lets real time pass so server replies on other threads can arrive
            // between frames.
            Thread.Sleep(1);
        }
    }

    // Frames until done, for up to 20 s (the server answers on other threads, so real time passes too).
    static void Until(Func<bool> done)
    {
        bool ok = false;
        // done is checked before every frame, and ok keeps its last result. The deadline is real
        // time, so a slow server does not stretch it.
        for (DateTime end = DateTime.UtcNow.AddSeconds(20); DateTime.UtcNow < end && !(ok = done());)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(2);
        }
        // On failure the message names the page the UI stopped on, which shows where a flow
        // stalled.
        Assert.True(ok, "on page " + (VsUI.Singleton != null ? VsUI.Singleton.CurrentPage.ToString() : "-"));
    }

    // The page is current and shown (-1: none is), its tweens ended, as a player would see it.
    static void At(VsUIPage page)
    {
        // For -1 only CurrentPage is compared. Otherwise the child of VsUI named after the enum
        // value must also be active.
        Until(() => VsUI.Singleton.CurrentPage == page && (page < 0 || VsUI.Singleton.transform.Find(page.ToString()).gameObject.activeSelf));
        Run(0.5f);
    }

    static GameObject Find(string page, string name)
    {
        // Searches inactive objects too and takes the first match by name anywhere under the page;
        // First throws if none exists. Because Transform.Find takes a path, page may be a path
        // such as "ChallengesAndPrizes/Canvas/...".
        return VsUI.Singleton.transform.Find(page).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    static void Tap(string page, string name)
    {
        // Pointer.Tap returning false fails the test, naming page and widget; the 0.1 s of frames
        // afterwards lets the tap's handlers run.
        Assert.True(Pointer.Tap(Find(page, name)), page + "/" + name);
        Run(0.1f);
    }

    static void Type(string page, string name, string text)
    {
        // No frames run after typing, so several fields can be filled before the single tap that
        // submits them.
        Assert.True(Pointer.Type(Find(page, name), text));
    }

    static string Text(string page, string name)
    {
        // The first TMP_Text in the object or its children, inactive ones included; for a button
        // this is its label, as in the "(1)" tab check.
        return Find(page, name).GetComponentInChildren<TMP_Text>(true).text;
    }

    // The i-th shown row of a list (Challenges_New, Challenges_MyProgress, Prizes_Won, Prizes_MySweepstakes).
    static T[] Rows<T>(string list) where T : Component
    {
        // GetComponentsInChildren without the include-inactive flag returns only active rows, so
        // counts match what is on screen.
        return Find("ChallengesAndPrizes", list).GetComponentsInChildren<T>();
    }

    static void Open<T>(string list, int i) where T : Component
    {
        // Waits until at least i + 1 rows are shown, then queries the rows again when tapping,
        // since the list may have been rebuilt in between.
        Until(() => Rows<T>(list).Length > i);
        Assert.True(Pointer.Tap(Rows<T>(list)[i].transform.Find("Panel/Button_Open").gameObject));
    }

    static void OpenWeltafen()
    {
        // Opening waits for the region and SDK checks. Tests that expect these checks to fail call
        // VsUI.Singleton.OpenWeltafen directly instead.
        Until(() => VersusManager.Singleton.ValidRegionConfirmed && VersusManager.Singleton.ValidSDKVersionConfirmed);
        VsUI.Singleton.OpenWeltafen();
    }

    int Mails(string text)
    {
        // Email and text go into the pattern unescaped, so a '.' matches any character. Mails("")
        // matches every mail to the address.
        return Regex.Matches(_log.ToString(), @"\[mail\] to " + Email + ": " + text).Count;
    }

    static void Verify()
    {
        // Blocks until the server answers, marking the address verified without going through the
        // mail.
        Http.GetStringAsync("http://localhost:4000/verify?email=" + Email).Wait();
    }

    // About Weltafen, the location explanation (allowed) and the sign-up form, sent filled in.
    static void SignUp()
    {
        OpenWeltafen();
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_SignUp");
        // The location explanation appears only when permission is not yet allowed, so it is
        // tapped through only then.
        if (!VersusManager.Singleton.HasAllowedLocationPermission)
        {
            At(VsUIPage.ExplanationOfLocationPermission);
            Tap("ExplanationOfLocationPermission", "Button_Allow");
        }
        Fill(Password);
    }

    static void Fill(string password)
    {
        At(VsUIPage.SignUpForm);
        // The terms toggle becoming active is taken as the sign that the form is ready for input.
        Until(() => Find("SignUpForm", "Toggle_AcceptTOS").activeSelf);
        Type("SignUpForm", "InputField_EmailAddress", Email);
        Type("SignUpForm", "InputField_Password", password);
        // The picked birthday comes from Plugins.PickedDate, 2000-01-01 unless a test changed it.
        Tap("SignUpForm", "Datepicker_Birthday");
        // Tapping flips the toggle, so it is tapped only when off; otherwise a toggle already on
        // would be turned off and the form refused.
        if (!Find("SignUpForm", "Toggle_AcceptTOS").GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            Tap("SignUpForm", "Toggle_AcceptTOS");
        }
        Tap("SignUpForm", "Button_SignUp");
    }

    static void LogIn(string password = Password)
    {
        // Waits for the Login page so the fields exist; the default password is the one SignUp
        // used.
        At(VsUIPage.Login);
        Type("Login", "InputField_EmailAddress", Email);
        Type("Login", "InputField_Password", password);
        Tap("Login", "Button_SignIn");
    }

    // Signed up, verified and logged in on a new phone: the challenges page is up.
    void SignedIn()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Verify();
        // Done on AlmostThere leads to the Login page that LogIn waits for.
        Tap("AlmostThere", "Button_Done");
        LogIn();
        At(VsUIPage.ChallengesAndPrizes);
    }

    // Joins the i-th new challenge through its details page.
    static void Join(int i)
    {
        Open<VsUIChallengeItem>("Challenges_New", i);
        At(VsUIPage.ChallengeDetails);
        Tap("ChallengeDetails", "Button_AcceptChallenge");
        At(VsUIPage.ChallengeStarted);
        Tap("ChallengeStarted", "Button_Continue");
        // Continuing after a started challenge closes Weltafen (no page), so it is reopened to get
        // back to the lists.
        At((VsUIPage)(-1));
        OpenWeltafen();
        At(VsUIPage.ChallengesAndPrizes);
    }

    // Joins every challenge and wins three: stickers, a sweepstake entry and a shirt.
    void WinThree()
    {
        SignedIn();
        // Index 0 each time, because a joined challenge leaves the New list (four become three
        // after one join).
        for (int i = 0; i < 4; i++)
        {
            Join(0);
        }
        // All four joins must be loaded before events are posted, or progress could be missed.
        Until(() => VersusManager.Singleton.ActiveChallenges.LoadedChallengeCount == 4);
        // Three round completions plus the mailing-list and push events; 0.2 s of frames after
        // each lets it be sent.
        foreach (string e in new[] { "Complete Round", "Complete Round", "Complete Round", "Join Mailing List", "Allow Push Notifications" })
        {
            VersusManager.Singleton.PostEvent(e);
            Run(0.2f);
        }
        // Three wins produce three "You won" mails, which marks the end of the setup.
        Until(() => Mails("You won") == 3);
    }

    [Fact]
    public void StartConfirmsTheServerAndLogsInAgainWithTheSavedToken()
    {
        SignedIn();
        Assert.True(VersusManager.Singleton.ValidRegionConfirmed && VersusManager.Singleton.ValidApplicationIdConfirmed);
        // The game is stopped without logging out, so the save folder keeps the session.
        GameScene.Stop();

        // Restarting on the same folder must sign in again with no login page before the lists
        // appear.
        Start(sameDevice: true);
        Until(() => VersusManager.Singleton.IsFullySignedIn);
        OpenWeltafen();
        At(VsUIPage.ChallengesAndPrizes);
        // Find also sees inactive pages, so the account settings text can be read while the
        // challenges page is shown.
        Assert.Equal(Email, Text("AccountSettings", "Text_EmailAddress"));
    }

    // An iPhone casting to a TV, through to pack select, which shows the Weltafen button if the server has answered.
    static void ToPackSelect()
    {
        Until(() => VersusManager.Singleton.ValidRegionConfirmed);
        foreach (string name in new[] { "IKnowHowButton", "ChromecastButton", "Living Room TV", "ChooseButton" })
        {
            // Each object is retried until it exists and accepts the tap, in order, because each
            // tap brings up the next screen.
            Until(() => GameObject.Find(name) != null && Pointer.Tap(GameObject.Find(name)));
        }
        Until(() => GameObject.Find("WeltafenButton") != null);
    }

    [Fact]
    public void ThePackSelectButtonOpensWeltafenAndSkipClosesIt()
    {
        Start(platform: RuntimePlatform.IPhonePlayer);
        ToPackSelect();
        // Retried until the button accepts the tap.
        Until(() => Pointer.Tap(GameObject.Find("WeltafenButton")));
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_Skip");
        At((VsUIPage)(-1));
    }

    [Fact]
    public void SignUpCreatesTheAccountAndAsksToVerifyIt()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Assert.Contains(Email, Text("AlmostThere", "Text_Explanation"));
        // Exactly one verification mail per sign-up.
        Assert.Equal(1, Mails("Verify your Weltafen account"));
    }

    [Fact]
    public void TheVerifyMailCanBeResentAndOnlyAVerifiedAccountLogsIn()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Tap("AlmostThere", "Button_ResendEmail");
        Until(() => Mails("Verify your Weltafen account") == 2);
        // A resend sends a second mail and retitles the page.
        Assert.Equal("Email Sent!", Text("AlmostThere", "Text_Title"));
        Tap("AlmostThere", "Button_Done");
        LogIn();
        // Logging in before verification leads back to AlmostThere instead of the lists.
        At(VsUIPage.AlmostThere);

        Verify();
        Tap("AlmostThere", "Button_Done");
        LogIn();
        At(VsUIPage.ChallengesAndPrizes);
    }

    // Signed up on one phone and logged into on another before the mail is verified: the address to verify is shown there too.
    [Fact]
    public void AnUnverifiedAccountLoggingInOnAnotherPhoneIsAskedToVerifyIt()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        // The second Start without sameDevice uses a new save folder, as a second phone would.
        GameScene.Stop();
        Start();
        OpenWeltafen();
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_SignIn");
        LogIn();
        At(VsUIPage.ExplanationOfLocationPermission);
        Tap("ExplanationOfLocationPermission", "Button_Allow");
        At(VsUIPage.AlmostThere);
        Assert.Contains(Email, Text("AlmostThere", "Text_Explanation"));
    }

    [Fact]
    public void LogInWithAWrongPasswordShowsWhyThenTheRightOneOpensTheChallenges()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Verify();
        Tap("AlmostThere", "Button_Done");
        LogIn("wrong-password");
        // A wrong password keeps the Login page and shows this message under the email field.
        Until(() => Text("Login", "Text_EmailAddressError") == "The combination of email and password does not match");
        LogIn();
        At(VsUIPage.ChallengesAndPrizes);
        Assert.True(VersusManager.Singleton.IsFullySignedIn);
        // The seed's available challenges fit on one page at the default page size.
        Until(() => VersusManager.Singleton.AvailableChallenges.NumPages == 1);
    }

    [Fact]
    public void ForgotPasswordMailsALinkThatSetsANewPassword()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Verify();
        Tap("AlmostThere", "Button_Done");
        At(VsUIPage.Login);
        Tap("Login", "Button_ForgotPassword");
        At(VsUIPage.EnterEmailResetPassword);
        Type("EnterEmailResetPassword", "InputField_EmailAddress", Email);
        Tap("EnterEmailResetPassword", "Button_ResetPassword");
        At(VsUIPage.PasswordResetEmailSent);
        Assert.Contains(Email, Text("PasswordResetEmailSent", "Text_Explanation"));
        // Captures the link up to the NEW_PASSWORD placeholder; the new password is then appended
        // in the placeholder's place.
        string link = Regex.Match(_log.ToString(), @"Reset your Weltafen password: (\S+)NEW_PASSWORD").Groups[1].Value;
        Http.GetStringAsync(link + "newsecret").Wait();

        Tap("PasswordResetEmailSent", "Button_Close");
        LogIn(Password);
        // The old password is now refused; any error text counts.
        Until(() => Text("Login", "Text_EmailAddressError") != "");
        LogIn("newsecret");
        At(VsUIPage.ChallengesAndPrizes);
    }

    [Fact]
    public void ChangePasswordChecksTheOldOneThenChangesIt()
    {
        SignedIn();
        Tap("ChallengesAndPrizes", "Button_MyAccount");
        At(VsUIPage.AccountSettings);
        Tap("AccountSettings", "Button_ChangePassword");
        At(VsUIPage.ChangePassword);
        Type("ChangePassword", "InputField_OldPassword", "not-it");
        Type("ChangePassword", "InputField_NewPassword", "newsecret");
        Type("ChangePassword", "InputField_ConfirmPassword", "newsecret");
        Tap("ChangePassword", "Button_ChangePassword");
        // A wrong old password is reported on its own field and the change is not made.
        Until(() => Text("ChangePassword", "Text_OldPasswordError") == "Incorrect password");
        Type("ChangePassword", "InputField_OldPassword", Password);
        Tap("ChangePassword", "Button_ChangePassword");
        At(VsUIPage.PasswordChangedSuccessfully);
        Tap("PasswordChangedSuccessfully", "Button_OK");
        At(VsUIPage.ChallengesAndPrizes);
    }

    // An account made on one phone and logged into on another: the game's terms, accepted per player, are asked for.
    void TermsOnAnotherPhone()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Verify();
        GameScene.Stop();
        Start();
        OpenWeltafen();
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_SignIn");
        LogIn();
        At(VsUIPage.ExplanationOfLocationPermission);
        Tap("ExplanationOfLocationPermission", "Button_Allow");
        At(VsUIPage.NewTOSPopup);
    }

    [Fact]
    public void AcceptedTermsLetThePlayerJoinChallenges()
    {
        TermsOnAnotherPhone();
        Tap("NewTOSPopup", "Button_Accept");
        // Accept with the toggle off shows this error and stays on the popup.
        Assert.Equal("Please agree to our terms", Text("NewTOSPopup", "Text_TOSError"));
        Tap("NewTOSPopup", "Toggle_AcceptTOS");
        Tap("NewTOSPopup", "Button_Accept");
        At(VsUIPage.ChallengesAndPrizes);
        Join(0);
    }

    [Fact]
    public void DecliningTheTermsLogsOut()
    {
        TermsOnAnotherPhone();
        Tap("NewTOSPopup", "Button_Decline");
        At((VsUIPage)(-1));
        // Declining drops the saved account token as well as closing Weltafen.
        Assert.False(VersusManager.Singleton.HasAccountToken);
    }

    [Fact]
    public void AllowedLocationIsSentWithTheSession()
    {
        // Set before SignedIn so the session the server logs carries these coordinates, printed as
        // "at 45.5, -73.5".
        DeviceSettings.Latitude = 45.5f;
        DeviceSettings.Longitude = -73.5f;
        SignedIn();
        Assert.Contains("[session] " + Email + " at 45.5, -73.5", _log.ToString());
    }

    [Fact]
    public void ADeniedLocationIsExplainedOnceThenSignUpGoesOnWithoutUntilTheSettingsAllowIt()
    {
        // ShouldAsk makes the first Allow show the limited-features explanation; a second Allow
        // goes on to the form without location.
        Plugins.Permissions["android.permission.ACCESS_FINE_LOCATION"] = AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.ShouldAsk;
        Start();
        OpenWeltafen();
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_SignUp");
        At(VsUIPage.ExplanationOfLocationPermission);
        Tap("ExplanationOfLocationPermission", "Button_Allow");
        Assert.StartsWith("Challenges and prizes will be limited", Text("ExplanationOfLocationPermission", "Text_Explanation"));
        Tap("ExplanationOfLocationPermission", "Button_Allow");
        At(VsUIPage.SignUpForm);

        // Now Denied, so the login path ends on the popup that sends the player to the settings.
        Plugins.Permissions["android.permission.ACCESS_FINE_LOCATION"] = AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.Denied;
        Tap("SignUpForm", "Button_ClosePopUp");
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_SignIn");
        LogIn();
        At(VsUIPage.ExplanationOfLocationPermission);
        Tap("ExplanationOfLocationPermission", "Button_Allow");
        At(VsUIPage.TurnOnLocationPopUp);
        Tap("TurnOnLocationPopUp", "Button_GoToSettings");
        // Pausing and resuming while still denied must leave the popup up.
        Engine.Pause(true);
        Engine.Pause(false);
        At(VsUIPage.TurnOnLocationPopUp);
        // Allowed in the settings: back in the app, the popup goes on by itself.
        Engine.Pause(true);
        Plugins.Permissions["android.permission.ACCESS_FINE_LOCATION"] = AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.Granted;
        Engine.Pause(false);
        At(VsUIPage.ChallengesAndPrizes);
    }

    [Fact]
    public void ChallengesAndPrizesAreBrowsedFromTheLists()
    {
        SignedIn();
        // The seed has four new challenges; index 1 is the sweepstakes one, as the title assert
        // shows.
        Until(() => Rows<VsUIChallengeItem>("Challenges_New").Length == 4);
        Open<VsUIChallengeItem>("Challenges_New", 1);
        At(VsUIPage.ChallengeDetails);
        Assert.Equal("Party Pack Sweepstakes", Text("ChallengeDetails", "Text_Title"));
        Tap("ChallengeDetails", "Button_LearnMore");
        At(VsUIPage.PrizeDetailsPopUp);
        Assert.Equal("One entry in the drawing for a year of every pack.", Text("PrizeDetailsPopUp", "Text_PrizeDetails"));
        Tap("PrizeDetailsPopUp", "Button_ClosePopUp");
        At(VsUIPage.ChallengeDetails);
        Tap("ChallengeDetails", "Button_Challenges");
        At(VsUIPage.ChallengesAndPrizes);
        Tap("ChallengesAndPrizes", "Button_SubTab_Right");
        // The page argument is a path here so the search starts inside the MyProgress list.
        Until(() => Text("ChallengesAndPrizes/Canvas/Panel/Image_Item_Field/Challenges_MyProgress", "Text_EmptyListTitle") == "No Challenges in Progress");
        Tap("ChallengesAndPrizes", "Button_MyPrizes");
        Until(() => Find("ChallengesAndPrizes", "Prizes_Won").activeSelf);
    }

    [Fact]
    public void AcceptingAChallengeStartsIt()
    {
        SignedIn();
        Join(0);
        // The joined challenge leaves the New list: four become three.
        Until(() => Rows<VsUIChallengeItem>("Challenges_New").Length == 3);
        Tap("ChallengesAndPrizes", "Button_SubTab_Right");
        // The sub-tab label ends with the count of challenges in progress.
        Until(() => Text("ChallengesAndPrizes", "Button_SubTab_Right").EndsWith("(1)"));
        Until(() => Rows<VsUIChallengeProgressItem>("Challenges_MyProgress").Length > 0);
        Assert.Single(Rows<VsUIChallengeProgressItem>("Challenges_MyProgress"));
        Open<VsUIChallengeProgressItem>("Challenges_MyProgress", 0);
        At(VsUIPage.ChallengeInProgressDetails);
        Assert.Equal("6 Days Remaining", Text("ChallengeInProgressDetails", "Text_Time_Remaining"));
    }

    // The game posts these events from rounds, the mailing list, push opt-in and its play-time clock.
    [Fact]
    public void ProgressEventsWinTheJoinedChallenges()
    {
        WinThree();
        Assert.Equal(3, Regex.Matches(_log.ToString(), "Complete Round 1").Count);
        // 300 frames of one second each advance the game's play-time clock by 300 s without
        // sleeping; Until then waits in real time for the play-session event to reach the log.
        for (int i = 0; i < 300; i++)
        {
            Engine.Step(1f);
        }
        Until(() => _log.ToString().Contains("__PLAY_SESSION__"));
        Tap("ChallengesAndPrizes", "Button_MyPrizes");
        // Three wins show as two rows in the won list.
        Until(() => Rows<VsUIPrizeItem>("Prizes_Won").Length == 2);
    }

    // Prizes won on one start pop up, one after another and once, when pack select opens on the next.
    [Fact]
    public void PackSelectPopsUpEachNewPrizeOnce()
    {
        WinThree();
        GameScene.Stop();
        Start(sameDevice: true, platform: RuntimePlatform.IPhonePlayer);
        ToPackSelect();
        // One popup per prize, three in all, each continued before the next appears.
        for (int i = 0; i < 3; i++)
        {
            At(VsUIPage.ChallengeWon);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIVersusChallengeWonPopup>());
            Tap("ChallengeWon", "Button_Continue");
        }
        At((VsUIPage)(-1));
        // After the three popups, none is left unviewed by pop-up.
        Assert.False(VersusManager.Singleton.HaveAnyPrizesNotBeenViewed(VsMeansOfViewingPrize.PopUp));
    }

    // An in-game prize (the test's seed: the server's own holds none) grants the pass; the game reports each step.
    [Fact]
    public void RedeemingPrizesGrantsThePassAndMailsTheOthers()
    {
        // Exact text, spacing included: the email-fulfilled physical good worth 5 becomes an
        // in-game digital good.
        Serve("\"Physical Good\" },\n      \"fulfillmentMethod\": \"email\", \"value\": 5", "\"Digital Good\" },\n      \"fulfillmentMethod\": \"in-game\", \"value\": 5");
        // Cleared so the final assert sees only this test's analytics events.
        Connect.ClearAnalytics();
        WinThree();
        Tap("ChallengesAndPrizes", "Button_MyPrizes");
        // Index 1 is the stickers, as the title assert shows.
        Open<VsUIPrizeItem>("Prizes_Won", 1);
        At(VsUIPage.PrizeDetailsAction);
        Assert.Equal("Emoji Party Stickers", Text("PrizeDetailsAction", "Text_Title"));
        Assert.False(PassManager.Singleton().HasActivePass());
        Tap("PrizeDetailsAction", "Button_ResendEmail");
        // The tap itself grants the one-day pass.
        Assert.Equal(PassType.OneDay, PassManager.Singleton().GetActivePassType());
        // Offered again an hour later, before the server marks it fulfilled, the prize does not renew the pass.
        string granted = ReceiptSaver.LoadReceipt(PassType.OneDay).purchaseDate;
        // Moves the game's last verified time an hour ahead before prizes are fulfilled again.
        Cheating.DateAntiCheatTimer.SaveLastVerifiedDateTime(DateTime.UtcNow.AddHours(1).GetTimestamp());
        VersusManager.Singleton.FulfillAnyUnfulfilledPrizes();
        Assert.Equal(granted, ReceiptSaver.LoadReceipt(PassType.OneDay).purchaseDate);
        OpenWeltafen();
        At(VsUIPage.ChallengesAndPrizes);
        // Waits for the server to list the prize as fulfilled.
        Until(() => VersusManager.Singleton.Prizes.NumPages == 1 && VersusManager.Singleton.Prizes[0].Any(p => p.state == "fulfilled"));

        // Index 0 is the shirt, which is fulfilled by mail.
        Open<VsUIPrizeItem>("Prizes_Won", 0);
        At(VsUIPage.PrizeDetailsAction);
        Tap("PrizeDetailsAction", "Button_ResendEmail");
        At(VsUIPage.SweepstakesEmailSent);
        Assert.Contains(Email, Text("SweepstakesEmailSent", "Text_EmailSent"));
        Assert.Equal(1, Mails("How to redeem Emoji Party T-Shirt"));
        Tap("SweepstakesEmailSent", "Button_Close");
        Tap("ChallengesAndPrizes", "Button_SubTab_Right");
        Open<VsUIPrizeItem>("Prizes_MySweepstakes", 0);
        At(VsUIPage.SweepstakeDetails);
        Assert.Equal("Sweepstakes Open", Text("SweepstakeDetails", "Text_RedemptionStatus"));
        lock (AnalyticsLog.Entries)
        {
            // Assert.Equal compares element by element, so both the names and their order must
            // match.
            Assert.Equal(new[] { "weltafenUserFullySignedIn", "weltafenActivatedChallenge", "weltafenChallengeCompleted", "weltafenFulfillPrize" },
                AnalyticsLog.Entries.Select(e => e.Name).Where(n => n.StartsWith("weltafen")).Distinct());
        }
    }

    [Fact]
    public void TheAccountMenuLinksOutAndLogsOut()
    {
        SignedIn();
        Tap("ChallengesAndPrizes", "Button_MyAccount");
        At(VsUIPage.AccountSettings);
        Assert.Equal(Email, Text("AccountSettings", "Text_EmailAddress"));
        Tap("AccountSettings", "Button_FAQ");
        Tap("AccountSettings", "Button_ContactUs");
        Assert.Contains("https://www.support.example/faqs", Engine.OpenedUrls);
        Assert.Contains("https://www.support.example/contact-us", Engine.OpenedUrls);
        Tap("AccountSettings", "Button_Logout");
        At((VsUIPage)(-1));
        Assert.False(VersusManager.Singleton.IsFullySignedIn);
        // Logging out also deletes the save file.
        Assert.False(File.Exists(VersusManager.Singleton.Config.SaveDataFilepath));
        OpenWeltafen();
        At(VsUIPage.AboutWeltafen);
    }

    [Fact]
    public void AServerThatIsDownLeavesWeltafenUnavailable()
    {
        // Stopped before Start, so the game's startup checks get no answer.
        _server.Stop();
        Start();
        Run(1f);
        // Opened directly because the region and SDK checks never pass without a server.
        VsUI.Singleton.OpenWeltafen();
        At(VsUIPage.GenericMessage);
        Assert.Equal("Weltafen Unavailable", Text("GenericMessage", "Text_Title"));
        Tap("GenericMessage", "Button_A");
        At((VsUIPage)(-1));
    }

    [Fact]
    public void ASessionTheServerNoLongerKnowsClosesWeltafen()
    {
        TermsOnAnotherPhone();
        // A fresh server from the seed no longer knows the session made on the second phone, so
        // accepting the terms ends the session and closes Weltafen.
        Serve();
        Tap("NewTOSPopup", "Toggle_AcceptTOS");
        Tap("NewTOSPopup", "Button_Accept");
        At((VsUIPage)(-1));
        Assert.False(VersusManager.Singleton.IsFullySignedIn);
    }

    [Fact]
    public void ALogInTheServerLeavesUnansweredTimesOutAfter30sAndCanBeTriedAgain()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Verify();
        Tap("AlmostThere", "Button_Done");
        // A one-minute delay outlasts the game's 30 s wait for the login.
        _server.Delay = TimeSpan.FromMinutes(1);
        LogIn();
        // 1740 frames, 29 s of game time: still on Login, just before the limit.
        Run(29f);
        Assert.Equal(VsUIPage.Login, VsUI.Singleton.CurrentPage);
        At(VsUIPage.TimeOut);
        // Reset before retrying so the second login is answered at once.
        _server.Delay = TimeSpan.Zero;
        Tap("TimeOut", "Button_Continue");
        LogIn();
        At(VsUIPage.ChallengesAndPrizes);
    }

    [Fact]
    public void AChallengeWhoseAcceptTimedOutCanBeAcceptedAgain()
    {
        SignedIn();
        Open<VsUIChallengeItem>("Challenges_New", 0);
        At(VsUIPage.ChallengeDetails);
        _server.Delay = TimeSpan.FromMinutes(1);
        Tap("ChallengeDetails", "Button_AcceptChallenge");
        // 31 s of game time passes the 30 s limit for accepting.
        Run(31f);
        At(VsUIPage.GenericMessage);
        Assert.Equal("Server Has Timed Out", Text("GenericMessage", "Text_Title"));
        _server.Delay = TimeSpan.Zero;
        Tap("GenericMessage", "Button_A");
        At((VsUIPage)(-1));
        OpenWeltafen();
        At(VsUIPage.ChallengesAndPrizes);
        Join(0);
    }

    // Rules the jobs rest on.
    [Fact]
    public void TheSignUpFormSendsNothingUntilEveryFieldIsRight()
    {
        Start();
        OpenWeltafen();
        At(VsUIPage.AboutWeltafen);
        Tap("AboutWeltafen", "Button_SignUp");
        At(VsUIPage.ExplanationOfLocationPermission);
        Tap("ExplanationOfLocationPermission", "Button_Allow");
        At(VsUIPage.SignUpForm);
        // Submitting the empty form shows all four errors at once.
        Tap("SignUpForm", "Button_SignUp");
        Assert.Equal("Email address is missing an '@'", Text("SignUpForm", "Text_EmailAddressError"));
        Assert.Equal("Please enter a password.", Text("SignUpForm", "Text_PasswordError"));
        Assert.Equal("Please enter a date of birth", Text("SignUpForm", "Text_BirthdayError"));
        Assert.Equal("Please agree to our terms.", Text("SignUpForm", "Text_TOSError"));

        // Each value breaks a different rule: no '.', five characters, a birthday of today.
        Type("SignUpForm", "InputField_EmailAddress", "ann@example");
        Type("SignUpForm", "InputField_Password", "five5");
        Plugins.PickedDate = DateTime.Now;
        Tap("SignUpForm", "Datepicker_Birthday");
        Until(() => Find("SignUpForm", "Toggle_AcceptTOS").activeSelf);
        Tap("SignUpForm", "Toggle_AcceptTOS");
        Tap("SignUpForm", "Button_SignUp");
        Assert.Equal("Email address is missing a '.'", Text("SignUpForm", "Text_EmailAddressError"));
        Assert.Equal("Password must contain at least 6 characters.", Text("SignUpForm", "Text_PasswordError"));
        Assert.Equal("Please enter a valid date of birth", Text("SignUpForm", "Text_BirthdayError"));
        // The terms error clears once the toggle is on.
        Assert.Equal("", Text("SignUpForm", "Text_TOSError"));
        Run(0.5f);
        Assert.Equal(VsUIPage.SignUpForm, VsUI.Singleton.CurrentPage);
        // Mails("") counts every mail to the address, so zero means nothing was sent.
        Assert.Equal(0, Mails(""));
    }

    [Fact]
    public void AnEmptyPasswordOrASecondSignUpWithOneEmailIsRefused()
    {
        Start();
        SignUp();
        At(VsUIPage.AlmostThere);
        Verify();
        Tap("AlmostThere", "Button_Done");
        LogIn("");
        Until(() => Text("Login", "Text_EmailAddressError") == "The combination of email and password does not match");
        Tap("Login", "Button_RegisterHere");
        // A second sign-up with the same email and another password is refused, so no new
        // verification mail follows.
        Fill("another1");
        At(VsUIPage.AlmostThere);
        Assert.Equal(1, Mails("Verify your Weltafen account"));
    }

    [Fact]
    public void AnSdkOlderThanTheServersMinimumMustBeUpdated()
    {
        // The server's minimum becomes 2.0.1, above the 2.0.0 the game sends.
        Serve("\"2.0.0\"", "\"2.0.1\"");
        Start();
        Until(() => VersusManager.Singleton.ValidApplicationIdConfirmed);
        VsUI.Singleton.OpenWeltafen();
        At(VsUIPage.GenericMessage);
        Assert.Equal("Update Required", Text("GenericMessage", "Text_Title"));
    }

    [Fact]
    public void ListsComePageByPage()
    {
        SignedIn();
        // Four challenges at three per page make two pages; page 1 is the second.
        VersusManager.Singleton.ResetChallengesAvailable(new JSONParamsChallengeList { page = 1, pageSize = 3, sdk = "unity", sdkVersion = "2.0.0" });
        VersusManager.Singleton.GetAvailableChallenges(1, s => { });
        Until(() => VersusManager.Singleton.AvailableChallenges.NumPages == 2 && VersusManager.Singleton.AvailableChallenges[1] != null);
        Assert.Null(VersusManager.Singleton.AvailableChallenges[0]);
        // Only page 1 was fetched, so page 0 stays null and page 1 holds the one challenge left
        // over.
        Assert.Equal("play-30-minutes", VersusManager.Singleton.AvailableChallenges[1].Single().challengeStructureId);
    }
}
