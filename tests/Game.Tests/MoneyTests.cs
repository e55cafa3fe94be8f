using System;
using System.IO;
using System.Linq;
using Host;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static Connect;

// Passes and purchases from the start (scene "Game"): the pack select store, the purchase popups, restore and expiry.
public class MoneyTests : IDisposable
{
    readonly string _save = Path.Combine(Path.GetTempPath(), "money-tests-" + Guid.NewGuid().ToString("N"));

    public MoneyTests()
    {
        Store.Reset();
        Fresh(_save);
    }

    public void Dispose()
    {
        GameScene.Stop();
        Store.Reset();
        Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Directory.Delete(_save, true);
    }

    static void Fresh(string save, string prefs = "")
    {
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(save).FullName, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1" + prefs + "}");
    }

    static void Tap(string name)
    {
        Assert.True(Pointer.Tap(GameObject.Find(name)), name);
        Run(1f);
    }

    static State Screen(SOLBEZODisplayType display = SOLBEZODisplayType.Primary) { return ScreenFlowStateMachine.Doubleton(display).GetState(); }

    static string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }

    static PassType Pass() { return PassManager.Singleton().GetActivePassType(); }

    // The pack names of a grid on a pack select screen, empty while the grid is hidden.
    static string[] Packs(string screen, string grid)
    {
        Transform t = GameObject.Find(screen + "(Clone)").transform.Find("Grid/Content/" + grid);
        return t.gameObject.activeSelf ? t.GetComponentsInChildren<PackSelectButton>().Select(b => b.triviaPack.packName).ToArray() : new string[0];
    }

    void Start(RuntimePlatform platform, string save = null)
    {
        GameScene.Start(save ?? _save, platform);
        Run(1f);
    }

    // An iPhone casting to the TV in the living room: both displays reach pack select.
    void Cast()
    {
        Start(RuntimePlatform.IPhonePlayer);
        Tap("IKnowHowButton");
        Tap("ChromecastButton");
        Tap("Living Room TV");
        Run(5f);
        Connect.ChooseCasual();
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        Assert.IsType<ScreenFlowStatePackSelect>(Screen(SOLBEZODisplayType.Secondary));
    }

    // The store of an unconnected phone: its pause menu's Store.
    static void OpenStore()
    {
        Tap("MenuButton");
        Tap("StoreButton");
    }

    static void Buy(string button, DateTime? paidOn)
    {
        if (paidOn.HasValue)
        {
            Store.CompleteNextPurchase(paidOn);
        }
        Tap(button);
    }

    [Fact]
    public void APassBoughtWhileCastingFailsUnpaidThenOpensTheVipPacksOnBothScreens()
    {
        Cast();
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "LockedPacks"));

        Buy("ThirtyDayPassButton", null);
        Assert.IsType<ScreenFlowStateIAPFailurePopup>(Screen());
        Assert.Equal("The purchase was cancelled. You haven't been charged.", Text("UIIAPFailurePopup(Clone)/Window/Body"));
        Tap("OkButton");
        Assert.Equal(PassType.None, Pass());

        Buy("ThirtyDayPassButton", DateTime.UtcNow);
        Assert.IsType<ScreenFlowStatePassPurchaseSuccessfulTyper>(Screen());
        Assert.IsType<ScreenFlowStatePassPurchaseSuccessfulGuesser>(Screen(SOLBEZODisplayType.Secondary));
        Run(8f);
        Tap("BackToGameButton");
        Assert.IsType<ScreenFlowStateUnlockedPackSelectPopup>(Screen());
        Assert.Equal(PassType.ThirtyDay, Pass());
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "UnlockedPacks"));
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreenTV", "UnlockedPacks"));
    }

    // Unconnected the purchase popup answers nobody: no failure popup (ScreenFlowStatePurchasePopup shows it only
    // while connected), and the store shows the pass once it is entered again.
    [Fact]
    public void TheStoreFromThePauseMenuSellsOnOneDeviceWithoutTheFailurePopup()
    {
        Start(RuntimePlatform.Android);
        OpenStore();
        Assert.IsType<ScreenFlowStatePackSelect>(Screen());
        Assert.Equal(new[] { "Movies" }, Packs("UIPackSelectScreen", "FreePacks"));
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "LockedPacks"));

        Buy("LifetimePassButton", null);
        Assert.IsType<ScreenFlowStatePurchasePopup>(Screen());
        Tap("UIPurchasePopup(Clone)/Window/CloseButton");
        Buy("LifetimePassButton", DateTime.UtcNow);
        Assert.Equal(PassType.Lifetime, Pass());
        Tap("UIPurchasePopup(Clone)/Window/CloseButton");

        Tap("MenuButton");
        Tap("MainMenuButton");
        OpenStore();
        Assert.IsType<ScreenFlowStateUnlockedPackSelectPopup>(Screen());
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "UnlockedPacks"));
    }

    // Apple's restore from the pause menu's data page: nothing owned, offline, then a lifetime pass sold on another install.
    [Fact]
    public void RestorePurchasesBringsBackALifetimePassOnAFreshInstall()
    {
        Start(RuntimePlatform.IPhonePlayer);
        Tap("MenuButton");
        Tap("DataButton");
        Tap("RestorePurchasesButton");
        Assert.IsType<ScreenFlowStatePauseMenuDataPopup>(Screen());
        Engine.InternetReachability = NetworkReachability.NotReachable;
        Tap("RestorePurchasesButton");
        Assert.Equal("Restore failed", Text("UIIAPFailurePopup(Clone)/Window/Header"));
        Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        GameScene.Stop();

        string other = _save + "-other";
        Fresh(other);
        Start(RuntimePlatform.IPhonePlayer, other);
        OpenStore();
        Buy("LifetimePassButton", DateTime.UtcNow.AddYears(-2));
        GameScene.Stop();
        Directory.Delete(other, true);

        Start(RuntimePlatform.IPhonePlayer);
        Assert.Equal(PassType.None, Pass());
        Tap("MenuButton");
        Tap("DataButton");
        Tap("RestorePurchasesButton");
        Assert.Equal(PassType.Lifetime, Pass());
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    // A 30-day pass with a day left: the VIP packs are open until the anti-cheat clock passes its end.
    [Fact]
    public void APassOpensTheVipPacksUntilItsLengthHasPassed()
    {
        Start(RuntimePlatform.Android);
        OpenStore();
        Buy("ThirtyDayPassButton", DateTime.UtcNow.AddDays(-29));
        Tap("UIPurchasePopup(Clone)/Window/CloseButton");
        Tap("MenuButton");
        Tap("MainMenuButton");
        OpenStore();
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "UnlockedPacks"));

        // Two days pass, as the timer MainController schedules saves them.
        Cheating.DateAntiCheatTimer.SaveLastVerifiedDateTime(DateTime.UtcNow.AddDays(2).GetTimestamp());
        // The device's clock is behind that when the timer next ticks: the clock does not go back with it.
        new Cheating.DateAntiCheatTimer().Tick().MoveNext();
        Tap("UIUnlockedPackSelectPopup(Clone)/ScrollRect/Content/Window/CloseButton");
        Tap("MenuButton");
        Tap("MainMenuButton");
        Assert.IsType<ScreenFlowStatePassExpirationPopup>(Screen());
        Tap("UIPassExpirationPopup(Clone)/ScrollRect/Content/Window/CloseButton");
        OpenStore();
        Assert.Equal(PassType.None, Pass());
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "LockedPacks"));
    }

    [Fact]
    public void AnExpiredPassShowsTheExpiredPopupOnce()
    {
        Start(RuntimePlatform.Android);
        OpenStore();
        Buy("ThreeDayPassButton", DateTime.UtcNow.AddDays(-4));
        Assert.Equal(PassType.None, Pass());
        GameScene.Stop();

        Start(RuntimePlatform.Android);
        Assert.IsType<ScreenFlowStatePassExpirationPopup>(Screen());
        GameScene.Stop();
        Start(RuntimePlatform.Android);
        Assert.IsType<ScreenFlowStateConnection>(Screen());
    }

    // A remote peer's pass arrives as NL.SyncPassInfo (a cast session shares one PassManager and never sends it); here
    // the TV's layer sends it as a peer's would. The peer's word counts: it takes the pass back when its own clock ends it.
    [Fact]
    public void APairedDevicesPassOpensTheVipPacksUntilThePeerTakesItBack()
    {
        Cast();
        SOLBEZONetworkLayer peer = SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary);
        peer.SOLBEZOCallSyncPassInfo(PassType.ThirtyDay, DateTime.UtcNow.AddDays(-40).ToBinary());
        peer.SOLBEZOCallSetGameStatePackSelect();
        Run(1f);
        Assert.False(PassManager.Singleton().HasLocalPass());
        Assert.Equal(PassType.ThirtyDay, Pass());
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "UnlockedPacks"));

        peer.SOLBEZOCallSyncPassInfo(PassType.None, 0);
        peer.SOLBEZOCallSetGameStatePackSelect();
        Run(1f);
        Assert.Equal(new[] { "Food", "Random" }, Packs("UIPackSelectScreen", "LockedPacks"));
    }

    [Fact]
    public void TheHomePageShowsTheTimeLeftOnThisDevicesPass()
    {
        Start(RuntimePlatform.Android);
        OpenStore();
        Buy("ThreeDayPassButton", DateTime.UtcNow.AddDays(-1).AddHours(-1));
        Tap("UIPurchasePopup(Clone)/Window/CloseButton");
        Tap("MenuButton");
        Tap("MainMenuButton");
        Tap("IKnowHowButton");
        Tap("PassInfoButton");
        Assert.Equal("02DAYS", Text("OverlayPassInfoPage(Clone)/TimeRemaining/Limited/Tens") + Text("OverlayPassInfoPage(Clone)/TimeRemaining/Limited/Ones") + Text("OverlayPassInfoPage(Clone)/TimeRemaining/Limited/Unit"));
    }

    [Fact]
    public void AnAppleTvHasThePremiumPassFromItsInstallDate()
    {
        Fresh(_save, ",\"INSTALL_DATE_KEY\":\"2020-01-01T00:00:00.0000000+00:00\"");
        Start(RuntimePlatform.tvOS);
        Assert.Equal(PassType.PremiumAppleTVAppStore, Pass());
        Assert.Equal(new DateTime(2020, 1, 1), PassManager.Singleton().GetLocalPassPurchaseDate());
    }

    // Balloons on pack select, the envelope and the emoji launchers of a purchase, as the TV shows them.
    [Fact]
    public void TheBalloonsEnvelopeAndEmojiLaunchersReachTheTv()
    {
        Cast();
        Balloon[] phone = GameObject.Find("UIPackSelectScreen(Clone)").GetComponentsInChildren<Balloon>();
        Balloon[] tv = GameObject.Find("UIPackSelectScreenTV(Clone)").GetComponentsInChildren<Balloon>();
        Func<Balloon, string> sprite = b => b.transform.Find("Sprite").GetComponent<UnityEngine.UI.Image>().sprite.name;
        Assert.Equal(3, tv.Length);
        Assert.Equal(phone.Select(sprite), tv.Select(sprite));
        Assert.True(Pointer.Tap(phone[0].transform.Find("PopButton").gameObject));
        Run(1f);
        Assert.Null(tv[0].transform.Find("Sprite"));

        Buy("LifetimePassButton", DateTime.UtcNow);
        Run(2f);
        Assert.NotNull(GameObject.Find("UIPassPurchaseSuccessfulGuesser(Clone)/PassPurchaseAnimator(Clone)/Envelope/Open"));
        Run(6f);
        Transform launchers = GameObject.Find("PassPurchaseAnimator(Clone)/Launchers").transform;
        int balls = launchers.GetComponentsInChildren<PartyBall>().Length;
        Assert.True(Pointer.Tap(GameObject.Find("LeftLauncher")));
        Assert.Equal(balls + 1, launchers.GetComponentsInChildren<PartyBall>().Length);
    }
}
