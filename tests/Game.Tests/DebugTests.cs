/*
 * Runs the whole game in-process through GameScene, once in the debug build and once in the
 * default build, and checks each debug tool by tapping named objects, pressing keys and stepping
 * time. Every test begins with a fresh temp save folder whose PlayerPrefs already mark the
 * tutorial video as watched. The local Tap and Press step the game after each input, so every
 * assertion sees the settled screen. Cast brings phone and TV to pack select, Buy completes the
 * next store purchase as its button is tapped, and the Store is reset before and after each test.
 * Tests that call GameScene.Stop and start again reuse the same save folder, which is how they see
 * passes, receipts and logs survive a restart.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Ixverix.DeviceConsole;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static Connect;

// The game's debug build from the start (GameScene.Start with debug: LorriNorBuildSettings.isDebugMode and the objects of
// Game/Settings/Debug), and the default build, where the same DebugConfig toggles open nothing.
public class DebugTests : IDisposable
{
    /// <summary>
    /// A Guid in "N" form (32 hex digits, no dashes) gives each test instance its own save folder.
    /// </summary>
    readonly string _save = Path.Combine(Path.GetTempPath(), "debug-tests-" + Guid.NewGuid().ToString("N"));

    public DebugTests()
    {
        Store.Reset();
        // The folder is created and seeded before any start, so every GameScene.Start in the test
        // skips the tutorial video.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(_save).FullName, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
    }

    public void Dispose()
    {
        GameScene.Stop();
        Store.Reset();
        // No existence check is needed here because the constructor always creates the folder.
        Directory.Delete(_save, true);
    }

    /// <summary>
    /// Hides Connect.Tap and adds a one-second run (60 steps of 1/60 s) so transitions finish; the
    /// object name is the failure message, so a missing or untappable object is named in the
    /// failure.
    /// </summary>
    static void Tap(string name)
    {
        Assert.True(Pointer.Tap(GameObject.Find(name)), name);
        Run(1f);
    }

    static void Press(KeyCode key)
    {
        // Run(0.5f) steps 30 frames (0.5 × 60), enough for a key's effect to show before the next
        // assertion.
        Engine.PressKey(key);
        Run(0.5f);
    }

    static State Phone() { return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).GetState(); }

    static State Tv() { return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary).GetState(); }

    static string Text(string name) { return GameObject.Find(name).GetComponent<TMP_Text>().text; }

    /// <summary>
    /// Always the "Game" scene; tools are passed through to GameScene.Start, and debug defaults to
    /// the debug build.
    /// </summary>
    void Start(RuntimePlatform platform, bool debug = true, params string[] tools)
    {
        GameScene.Start(_save, platform, debug, "Game", tools);
        Run(1f);
    }

    // An iPhone casting to the TV: the phone types (primary display), the TV guesses; both on pack select (casual).
    void Cast(bool debug = true, RuntimePlatform platform = RuntimePlatform.IPhonePlayer)
    {
        Start(platform, debug);
        Tap("IKnowHowButton");
        Tap("ChromecastButton");
        Tap("Living Room TV");
        Run(3f);
        // The mode popup only appears when competitive mode is available, so it is answered only
        // if the phone shows it.
        if (Phone() is ScreenFlowStateChooseModePopup)
        {
            Tap("ChooseButton");
            Run(3f);
        }
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
    }

    static void Buy(string button)
    {
        // The purchase is armed with the current UTC time before its button is tapped; the time
        // left shown by the IAP debug menu is measured from this moment.
        Store.CompleteNextPurchase(DateTime.UtcNow);
        Tap(button);
        // The purchase popup is closed so the caller's next tap reaches the screen underneath.
        Tap("UIPurchasePopup(Clone)/Window/CloseButton");
    }

    [Fact]
    public void TheDefaultBuildOpensNoDebugToolThoughTheTogglesAreOn()
    {
        Cast(debug: false);
        // DebugConfig still serialises the debug-menu toggle as on; only IsDebugMode being false
        // keeps the tools shut.
        Assert.Contains("\"_showDebugMenu\":true", JsonUtility.ToJson(DebugConfig.Singleton()));
        Assert.False(DebugConfig.IsDebugMode());
        // Kept so that the T key's camera swap, if it happened, would show up as a different main
        // camera.
        Camera main = Camera.main;
        Press(KeyCode.P);
        Press(KeyCode.U);
        Press(KeyCode.T);
        Press(KeyCode.F1);
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        // Reached through transform.Find because GameObject.Find skips inactive objects, and
        // StoreUnavailable is hidden here.
        Assert.False(GameObject.Find("Monetization").transform.Find("StoreUnavailable").gameObject.activeSelf);
        Assert.Same(main, Camera.main);
        Assert.NotEqual(Weltafen.VsUIPage.AboutWeltafen, Weltafen.VsUI.Singleton.CurrentPage);
        Tap("UIPackSelectScreen(Clone)/MenuButton");
        // Checked after the pause menu is open, since some of these tools live on that menu;
        // GameObject.Find returns null for absent or inactive objects alike.
        foreach (string tool in new[] { "DebugMenuButton", "DeviceConsole", "DeviceConsoleButton", "GarbageCollectionButton", "ShowWonButton",
            "ResolutionButton", "GameIDDebuggingWidget(Clone)", "VsDebugUI", "CastRemoteDisplaySimulator" })
        {
            Assert.Null(GameObject.Find(tool));
        }
    }

    [Fact]
    public void TheDebugMenuOnThePhonesPackSelectSetsTheTestModesAndToggles()
    {
        Cast();
        // The debug menu button exists on the phone's pack select only, not on the TV's.
        Assert.Null(GameObject.Find("UIPackSelectScreenTV(Clone)/DebugMenuButton"));
        Tap("DebugMenuButton");
        Assert.IsType<ScreenFlowStateDebugMenuPopup>(Phone());
        Assert.True(Pointer.Choose(GameObject.Find("TestModeDropdown"), "OrderedContent"));
        Tap("FastGameplayToggle");
        Tap("HorizontalKeyboardToggle");
        Tap("LogDifficultyDataToggle");
        // Process step toggles have no distinct names, so the Review toggle is found by its label;
        // tapping it turns Review off, as asserted below.
        GameObject review = GameObject.Find("Elements").GetComponentsInChildren<ProcessStepToggle>().First(t => t.toggleLabel.text == "Review").gameObject;
        Assert.True(Pointer.Tap(review));
        string log = Path.Combine(DifficultyManager.GetDifficultyDataLogDirectory(), "DifficultyData.csv");
        // A difficulty log is written first so the clear button has a file to delete.
        File.WriteAllText(log, "Phrase\n");
        Tap("ClearDifficultyDataButton");
        Tap("TestPhraseCacheButton");
        // The checks after this show the phone still on pack select after the crash button.
        Tap("CrashGameButton");
        Tap("UIDebugMenuPopup(Clone)/Window/CloseButton");

        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Assert.Equal(GameplayTestMode.OrderedContent, DebugConfig.Singleton().GetGameplayTestMode());
        // The chosen test mode reaches both DebugConfig and the casual-mode reconstruction
        // manager.
        Assert.Equal(GameplayTestMode.OrderedContent, CasualModeReconstructionManager.Singleton().GetGameplayTestMode());
        // With fast gameplay on, the round length becomes the config's fastGameplayLength.
        Assert.Equal(GameplayConfig.Singleton().fastGameplayLength, GameplayConfig.Singleton().GetGameplayTimeLength());
        Assert.True(GeneralConfig.Singleton().horizontalKeyboard);
        Assert.True(DebugConfig.Singleton().GetLogDifficultyDataToFile());
        Assert.False(DebugConfig.Singleton().GetIncludedProcessStep(TriviaContentProcessStep.Review));
        Assert.False(File.Exists(log));
        // The phrase cache test writes its log into the save folder, headed by the test's name.
        Assert.StartsWith("Phrase Cache Test [Phrase Cache Test]", File.ReadAllText(Path.Combine(_save, PhraseCacheTester.DATA_LOG_FILENAME)));
    }

    // Content test: after the selfie the typer picks the phrase by its spreadsheet row, then both screens play it.
    [Fact]
    public void ContentTestModeLetsThePhonePickThePhraseByItsSpreadsheetRow()
    {
        Cast();
        Tap("DebugMenuButton");
        Assert.True(Pointer.Choose(GameObject.Find("TestModeDropdown"), "ContentTest"));
        Tap("UIDebugMenuPopup(Clone)/Window/CloseButton");
        Tap("FreePackButton(Clone)");
        Tap("PlayButton");
        Tap("AllowCameraButton");
        Tap("TakeSelfieButton");
        Tap("StartButton");
        // Two extra seconds after Start let the flow reach the entry chooser.
        Run(2f);
        Assert.IsType<ScreenFlowStateEntryChooserPopup>(Phone());
        Assert.Equal("The Lion King", Text("UIEntryChooserPopup(Clone)/Window/Entry"));
        // Digit1's arrows change the chosen row, and the entry label follows; Down undoes the Up.
        Tap("Digit1/Up");
        Assert.Equal("N/A", Text("UIEntryChooserPopup(Clone)/Window/Entry"));
        Tap("Digit1/Down");
        Tap("NextButton");
        Tap("NextButton");
        Tap("GoButton");
        Run(1f);
        // After the chooser both screens enter gameplay, and the active entry's phrase is checked
        // below.
        Assert.IsType<ScreenFlowStateTyperGameplay>(Phone());
        Assert.IsType<ScreenFlowStateGuesserGameplay>(Tv());
        Assert.Equal("Titanic", TriviaCacheManager.Singleton().activeTriviaPackEntry.wordPhrase);
    }

    [Fact]
    public void TheDebugMenuDeletesTheActivePass()
    {
        // An unconnected Android phone reaches the store from the pause menu.
        Start(RuntimePlatform.Android);
        Tap("MenuButton");
        Tap("StoreButton");
        Buy("ThirtyDayPassButton");
        Tap("DebugMenuButton");
        Tap("DeleteActivePassButton");
        Assert.Equal(PassType.None, PassManager.Singleton().GetActivePassType());
    }

    // On the store of an unconnected phone: the debug menu closes with nobody to tell of its test mode; the IAP debug menu
    // opens from it, lists the pass bought with its time left and deletes it, which sends the phone back to the
    // connection screen.
    [Fact]
    public void TheIapDebugMenuListsThePassBoughtAndDeletesIt()
    {
        Start(RuntimePlatform.Android);
        Tap("MenuButton");
        Tap("StoreButton");
        Buy("ThirtyDayPassButton");
        // The thirty-day pass is active before the debug menu touches it.
        Assert.Equal(PassType.ThirtyDay, PassManager.Singleton().GetActivePassType());
        Tap("DebugMenuButton");
        Assert.True(Pointer.Choose(GameObject.Find("TestModeDropdown"), "OrderedContent"));
        Tap("UIDebugMenuPopup(Clone)/Window/CloseButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
        Tap("DebugMenuButton");
        Tap("IAPDebugMenuButton");
        Assert.IsType<ScreenFlowStateIAPDebugMenuPopup>(Phone());
        // The pass was bought moments earlier, so its thirty days show just under full: 29d 23h
        // 59m.
        Assert.Equal("29d 23h 59m left", Text("Receipts/Template(Clone)/TimeLeft"));
        // Fake time is off by default, so the time left is measured against real time.
        Assert.False(GameObject.Find("UseFakeTimeToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);

        Tap("Receipts/Template(Clone)/DeleteButton");
        // Deleting removes the receipt's row from the list and leaves no active pass.
        Assert.Null(GameObject.Find("Receipts/Template(Clone)"));
        Assert.Equal(PassType.None, PassManager.Singleton().GetActivePassType());
        Tap("UIIAPDebugMenuPopup(Clone)/Window/CloseButton");
        Assert.NotNull(GameObject.Find("UIConnectionScreenMobile(Clone)"));
    }

    [Fact]
    public void MonetizationKeysSwitchTheStoreAndShowTheExpiryNoticeOnBothScreens()
    {
        Cast();
        // Looked up through its parent because it starts inactive, and GameObject.Find cannot see
        // inactive objects.
        GameObject unavailable = GameObject.Find("UIPackSelectScreen(Clone)/Monetization").transform.Find("StoreUnavailable").gameObject;
        Press(KeyCode.U);
        Assert.True(unavailable.activeSelf);
        Press(KeyCode.I);
        Assert.False(unavailable.activeSelf);
        Press(KeyCode.R);
        Assert.NotNull(GameObject.Find("UIPackSelectScreen(Clone)/Monetization").GetComponentInChildren<PassPurchaseAnimator>());
        Press(KeyCode.P);
        Assert.IsType<ScreenFlowStatePassExpirationPopup>(Phone());
        Assert.IsType<ScreenFlowStatePassExpirationPopup>(Tv());
    }

    // The pause menu's console button opens the device console; its save button writes the logs to DeviceConsole.log after the
    // sessions saved before.
    [Fact]
    public void TheDeviceConsoleOpensFromItsButtonAndSavesTheLogAfterEarlierSessions()
    {
        Start(RuntimePlatform.Android);
        Tap("MenuButton");
        Tap("DeviceConsoleButton");
        // isVisible is static, so the console's state is read without finding its object.
        Assert.True(WindowConsole.isVisible);
        Debug.Log("first save");
        Tap("SaveLogButton");
        Debug.Log("second save");
        Tap("SaveLogButton");
        string log = File.ReadAllText(Path.Combine(_save, "DeviceConsole.log"));
        // Each save adds a "Session: " header; splitting on it gives one more piece than headers,
        // so "x Session: a Session: b" gives 3 pieces, which means 2 saves.
        Assert.Equal(2, log.Split("Session: ").Length - 1);
        // The first message sits before the last header and the second after it, so each save
        // writes a new session after the ones already in the file.
        Assert.True(log.IndexOf("first save") < log.LastIndexOf("Session: ") && log.LastIndexOf("second save") > log.LastIndexOf("Session: "));
        Tap("CloseConsoleButton");
        Assert.False(WindowConsole.isVisible);
    }

    [Fact]
    public void DebugWidgetsShowTheGameIdAndStepTheCastQuality()
    {
        Cast();
        string id = GameIDManager.Singleton().GetGameID(false);
        // The widget's text is the game ID followed by its countdown in parentheses.
        Assert.StartsWith(id + " (", Text("GameIDDebuggingWidget(Clone)/Text"));
        Assert.EndsWith("SECONDS LEFT)", Text("GameIDDebuggingWidget(Clone)/Text"));
        // The resolution starts at 720; one Resolution tap and one Fps tap leave the cast
        // configuration at 1080 and 60 fps.
        Assert.Equal("Resolution720", Text("ResolutionButton/Text"));
        Tap("ResolutionButton");
        Tap("FpsButton");
        Assert.Equal("Resolution1080", Text("ResolutionButton/Text"));
        Google.Cast.RemoteDisplay.CastRemoteDisplayConfiguration cast = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration;
        Assert.Equal(Google.Cast.RemoteDisplay.CastRemoteDisplayResolution.Resolution1080, cast.Resolution);
        Assert.Equal(Google.Cast.RemoteDisplay.CastRemoteDisplayFrameRate.Rate60fps, cast.FrameRate);
        Tap("UIPackSelectScreen(Clone)/MenuButton");
        // No assertion follows; the local Tap still fails the test if the button is missing or
        // cannot be tapped.
        Tap("GarbageCollectionButton");
    }

    // T shows the TV's camera on the phone and back; on a TV, R resets its opening animation and T plays it again.
    [Fact]
    public void DebugKeysToggleTheCastCameraAndReplayTheTvIntro()
    {
        Cast();
        Camera main = Camera.main;
        Press(KeyCode.T);
        // T makes the cast remote display's camera the main camera, and pressing T again restores
        // the original one.
        Assert.Same(SOLBEZOCastRemoteDisplayManager.Singleton().RemoteDisplayCamera, Camera.main);
        Press(KeyCode.T);
        Assert.Same(main, Camera.main);
        // The second half restarts the game as a TV on the same save folder.
        GameScene.Stop();

        Start(RuntimePlatform.tvOS);
        // Eight seconds lets the TV's opening animation finish: the menu button is interactable
        // and the welcome text has faded out.
        Run(8f);
        TMP_Text welcome = GameObject.Find("Opening/Welcome").GetComponent<TMP_Text>();
        UnityEngine.UI.Button menu = GameObject.Find("Opening/TopBar/MenuButton").GetComponent<UnityEngine.UI.Button>();
        Assert.True(menu.interactable && welcome.alpha == 0f);
        // R returns the opening to its first frame, with the menu locked and the welcome text
        // fully shown; T then replays it to the end.
        Press(KeyCode.R);
        Assert.True(!menu.interactable && welcome.alpha == 1f);
        Press(KeyCode.T);
        Run(8f);
        Assert.True(menu.interactable && welcome.alpha == 0f);
    }

    // DebugConfig's splash and round-over toggles (set by a developer): the mode splash stays until Q plays it again; the
    // round ends with the debug scores once the phone is passed, and Q swaps the round-over screen between the two displays.
    [Fact]
    public void TheSplashAndRoundOverTogglesHoldTheirScreensForQ()
    {
        GameScene.Start(_save, RuntimePlatform.IPhonePlayer, true);
        // The toggle is set before the first Run, so it is already on when the game's flow begins.
        JsonUtility.FromJsonOverwrite("{\"_debugModeSplashScreen\":true}", DebugConfig.Singleton());
        Run(1f);
        // Turned on before connecting, so the mode popup appears after the TV is picked.
        GeneralConfig.Singleton().competitiveModeAvailable = true;
        Tap("IKnowHowButton");
        Tap("ChromecastButton");
        Tap("Living Room TV");
        Run(3f);
        Tap("ChooseButton");
        Run(4f);
        State splash = Tv();
        Assert.IsType<ScreenFlowStateModeSplash>(splash);
        Press(KeyCode.Q);
        Assert.IsType<ScreenFlowStateModeSplash>(Tv());
        // Q replaces the splash with a new instance of the same state type.
        Assert.NotSame(splash, Tv());
        GameScene.Stop();

        GameScene.Start(_save, RuntimePlatform.IPhonePlayer, true);
        JsonUtility.FromJsonOverwrite("{\"_debugRoundOverScreen\":true}", DebugConfig.Singleton());
        Run(1f);
        GeneralConfig.Singleton().competitiveModeAvailable = true;
        Tap("LetsPlayButton");
        Tap("ChromecastButton");
        Tap("Living Room TV");
        Run(3f);
        // Competitive mode is chosen and started; the teams and then the first team confirm they
        // are ready, and the round ends with the debug scores 4 and 2.
        Tap("CompetitiveButton");
        Tap("ChooseButton");
        Run(3.5f);
        Tap("TeamsReadyButton");
        Run(7f);
        Tap("TeamReadyButton");
        Assert.IsType<ScreenFlowStateRoundOver>(Tv());
        Assert.Equal(4, CompetitiveModeManager.Singleton().GetTeamCurrentRoundScore(TeamIndex.TeamA));
        Assert.Equal(2, CompetitiveModeManager.Singleton().GetTeamCurrentRoundScore(TeamIndex.TeamB));
        // Q moves the round-over screen to the phone and puts the TV on watch-other-screen.
        Press(KeyCode.Q);
        Assert.IsType<ScreenFlowStateRoundOver>(Phone());
        Assert.IsType<ScreenFlowStateWatchOtherScreen>(Tv());
    }

    [Fact]
    public void TheGuesserPopupButtonsShowAndHideFakeWeltafenPopupsOnTheTv()
    {
        Cast();
        // Each show/hide pair changes only the TV's state; the phone stays on pack select
        // throughout.
        Tap("ShowStartedButton");
        Assert.IsType<ScreenFlowStateVersusChallengeAcceptedPopup>(Tv());
        Tap("HideStartedButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
        Tap("ShowWonButton");
        Assert.IsType<ScreenFlowStateVersusChallengeWonPopup>(Tv());
        Tap("HideWonButton");
        Assert.IsType<ScreenFlowStatePackSelect>(Tv());
        Assert.IsType<ScreenFlowStatePackSelect>(Phone());
    }

    // The keychain resetter (a debug tool) wipes the receipts, the analytics id and the anti-cheat time from the keychain;
    // DeletePassDataOnStart deletes only the receipts.
    [Fact]
    public void TheKeychainResetterWipesThePassAndDeletePassDataOnStartDeletesIt()
    {
        Start(RuntimePlatform.Android);
        Tap("MenuButton");
        Tap("StoreButton");
        Buy("LifetimePassButton");
        // The analytics user ID is recorded so the test can show it survives
        // DeletePassDataOnStart.
        string user = AnalyticsManager.Singleton().GetUserID();
        GameScene.Stop();

        Start(RuntimePlatform.Android);
        // A plain restart keeps the lifetime pass, so the deletion in the next phase comes from
        // the flag alone.
        Assert.Equal(PassType.Lifetime, PassManager.Singleton().GetActivePassType());
        GameScene.Stop();
        // Started without the local Start helper so the flag can be written into DebugConfig
        // before the first step runs.
        GameScene.Start(_save, RuntimePlatform.Android, true, "Game");
        JsonUtility.FromJsonOverwrite("{\"_deletePassDataOnStart\":true}", DebugConfig.Singleton());
        Run(1f);
        Assert.Equal(PassType.None, PassManager.Singleton().GetActivePassType());
        Assert.Equal(user, AnalyticsManager.Singleton().GetUserID());
        GameScene.Stop();

        Start(RuntimePlatform.Android);
        Tap("MenuButton");
        Tap("StoreButton");
        Buy("LifetimePassButton");
        GameScene.Stop();
        // The KeychainResetter tool is passed to GameScene.Start; after it runs, no pass is
        // active, the saved receipt cannot be loaded and the analytics ID entry reads back empty.
        Start(RuntimePlatform.Android, true, "KeychainResetter");
        Assert.Equal(PassType.None, PassManager.Singleton().GetActivePassType());
        Assert.Null(ReceiptSaver.LoadReceipt(PassType.Lifetime));
        Assert.Equal("", FSG.iOSKeychain.Keychain.GetValue(KeychainKeys.GetDeltaDNAUserIDKeychainKey()));
    }

    // In the editor (--platform LinuxEditor) the game plays DebugConfig's simulated device, an iPhone, and casts to the
    // receiver of the cast simulator, which only the debug build's scene holds.
    [Fact]
    public void TheEditorPlaysTheSimulatedIPhoneAndCastsThroughTheSimulator()
    {
        // On LinuxEditor the game uses DebugConfig's simulated device, and the cast simulator has
        // spawned its receiver.
        Cast(platform: RuntimePlatform.LinuxEditor);
        Assert.Equal(SOLBEZOProductType.iPhone, SOLBEZO.GetIntendedProductType());
        Assert.True(UnityEngine.Object.FindObjectOfType<SOLBEZOCastRemoteDisplaySimulator>().AlreadySpawned());
        GameScene.Stop();

        // The default build in the editor lists no Living Room TV after the Chromecast button is
        // tapped.
        Start(RuntimePlatform.LinuxEditor, false);
        Tap("LetsPlayButton");
        Tap("ChromecastButton");
        Assert.Null(GameObject.Find("Living Room TV"));
    }
}
