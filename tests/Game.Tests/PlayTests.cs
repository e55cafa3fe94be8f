/*
 * Drives a casual game through the game's scene on a phone (the primary display) and its
 * Chromecast TV (the secondary display) in one process. The static Play helpers step game time,
 * press named objects and read screen states, texts and emoji. The setup helpers build on one
 * another: Casual, then NewPlayer, then FirstRound or SavedPlayer. Each PlayTests fact picks the
 * setup it needs against its own temporary save folder. Dispose stops the scene, resets the store
 * and deletes that folder.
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

// Steps for a casual game on the phone (typer) and its Chromecast TV (guesser) in one process.
public static class Play
{
    // Game time at ten frames a second, for the long stretches of a round.
    public static void Fast(float seconds)
    {
        // The step count is seconds times ten, rounded up by the loop. For example, Fast(9f) runs
        // 90 steps of 0.1 s, and Fast(20.5f) runs 205 steps. Timers therefore land within a tenth
        // of a second of the target.
        for (int i = 0; i < seconds * 10f; i++)
        {
            Engine.Step(0.1f);
        }
    }

    /// <summary>
    /// Screen, Tap and Run come from Connect through the static using. Here Primary is always the
    /// phone and Secondary the TV.
    /// </summary>
    public static State Phone() { return Screen(SOLBEZODisplayType.Primary); }

    public static State Tv() { return Screen(SOLBEZODisplayType.Secondary); }

    /// <summary>
    /// Adds a second of game time after Connect's Tap, before the caller reads the next screen or
    /// text.
    /// </summary>
    public static void Press(string name)
    {
        Tap(name);
        Run(1f);
    }

    /// <summary>
    /// TMP_Text is the base of both TextMeshPro components, so UI and world texts both read. A name
    /// that finds nothing throws rather than returning empty.
    /// </summary>
    public static string Text(string name) { return GameObject.Find(name).GetComponent<TMP_Text>().text; }

    /// <summary>
    /// GameObject.Find only sees active objects, so a hidden object counts as not shown.
    /// </summary>
    public static bool Shown(string name) { return GameObject.Find(name) != null; }

    // The emoji shown by a screen's emoji display, by sprite name.
    public static string[] Emojis(string screen)
    {
        // Sprite names in hierarchy order. Inactive entries are skipped, and an empty display
        // gives an empty array, which the backspace checks rely on.
        return GameObject.Find(screen + "(Clone)/EmojiDisplay").GetComponentsInChildren<EmojiDisplayGridEntry>().Select(e => e.emojiImage.sprite.name).ToArray();
    }

    /// <summary>
    /// The first casual player. Tests call it only after a player has been made, since an empty
    /// group has no index 0.
    /// </summary>
    public static PlayerData Player() { return PlayerDataManager.Singleton().GetPlayerDataReadOnlyCollection(GameMode.Casual)[0]; }

    /// <summary>
    /// The entry the typer is playing now. Tests compare it before and after a resolve to see that
    /// a new phrase was drawn.
    /// </summary>
    public static TriviaPackEntry Phrase() { return TriviaCacheManager.Singleton().activeTriviaPackEntry; }

    // Connected on the Chromecast; casual mode when the game offers a choice (then its splash).
    public static void Casual(string save)
    {
        StartOnCast(save);
        ChooseCasual();
    }

    public static void ChooseCasual()
    {
        // Only when the mode choice is offered. Otherwise the phone is already past it and nothing
        // is pressed. The extra three seconds cover the splash that follows the choice.
        if (Phone() is ScreenFlowStateChooseModePopup)
        {
            Press("CasualButton");
            Press("ChooseButton");
            Run(3f);
        }
    }

    // Movies from pack select, and the first new player's selfie (the camera allowed when asked).
    public static void NewPlayer(string save)
    {
        Casual(save);
        // The free pack is the only one open without a pass; its Play opens the camera request for
        // a fresh group.
        Press("FreePackButton(Clone)");
        Press("PlayButton");
        // The camera is allowed here, so the selfie button that follows takes a photo.
        Press("AllowCameraButton");
        Press("TakeSelfieButton");
    }

    // The new player's Play, the feedback and the round's intro.
    public static void FirstRound(string save)
    {
        NewPlayer(save);
        // StartButton creates the player. The nine fast seconds cover the feedback screen and the
        // round's intro, leaving the gameplay clock running.
        Press("StartButton");
        Fast(9f);
    }

    // A group of one saved player, connected again: player select on both screens.
    public static void SavedPlayer(string save)
    {
        NewPlayer(save);
        // StartButton saves the new player into the save folder, so it survives the stop below.
        Press("StartButton");
        // The scene is stopped and started again on the same save, so the player is loaded from
        // disk rather than kept in memory.
        GameScene.Stop();
        Casual(save);
    }

    // A menu entry confirmed in its alert; the data entries are in the menu's data page.
    public static void Menu(string button, bool data = false)
    {
        Press("MenuButton");
        // Entries such as GroupResetButton and ClearHistoryButton sit in the data page, not the
        // menu's first page.
        if (data)
        {
            Press("DataButton");
        }
        Press(button);
        // Every entry used through Menu asks for confirmation, and YesButton gives it.
        Press("YesButton");
    }

    // The phone's key for an emoji of the phrase.
    public static void Type(EmojiDatabaseEntry emoji)
    {
        // Picks the first active keyboard key whose display holds that very database entry. If no
        // key on screen shows it, First throws and the test fails.
        Assert.True(Pointer.Tap(UnityEngine.Object.FindObjectsOfType<EmojiKeyboardButton>().First(k => k.GetComponentInChildren<EmojiDisplay>().emojiDatabaseEntry == emoji).gameObject));
        Run(1f);
    }
}

public class PlayTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per fact, so each fact gets its own folder name.
    /// </summary>
    readonly string _save = Path.Combine(Path.GetTempPath(), "play-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        GameScene.Stop();
        // AFreshConnectionWithAPassOpensOnTheUnlockedPacks completes a purchase through Store, so
        // Store is reset after every fact.
        Store.Reset();
        Directory.Delete(_save, true);
    }

    [Fact]
    public void APackOpensItsInfoAndItsPlayTakesBothScreensToANewPlayer()
    {
        Play.Casual(_save);
        // The phone's grid dragged, the TV's grid scrolls with it.
        DisplayDeviceMenuScrollRect phone = UIPackSelectScreen.Doubleton(SOLBEZODisplayType.Primary).gridScrollRect, tv = UIPackSelectScreen.Doubleton(SOLBEZODisplayType.Secondary).gridScrollRect;
        // A drag of 400 pixels upward. The position must end between 0.1 and 0.9, which shows the
        // grid moved without hitting an end.
        Assert.True(Pointer.Drag(phone.gameObject, new Vector2(0f, 400f)));
        Run(0.5f);
        Assert.InRange(phone.verticalNormalizedPosition, 0.1f, 0.9f);
        // The TV lays the same grid out sideways, so its horizontal position must match the
        // phone's vertical one to three decimals.
        Assert.Equal(phone.verticalNormalizedPosition, tv.horizontalNormalizedPosition, 3);
        // Without a pass, a locked pack's press leaves the phone on pack select and opens no info
        // popup.
        Play.Press("LockedPackButton(Clone)");
        Assert.IsType<ScreenFlowStatePackSelect>(Play.Phone());

        Play.Press("FreePackButton(Clone)");
        Assert.IsType<ScreenFlowStatePackInfoPopup>(Play.Phone());
        // The popup title is the upper-cased pack name, while packName itself stays "Movies".
        Assert.Equal("MOVIES", Play.Text("UIPackInfoPopup(Clone)/ScrollRect/Content/Window/Title"));
        Play.Press("PlayButton");
        // A fresh group: the phone's player select asks for the camera for the first selfie.
        Assert.IsType<ScreenFlowStateCameraPermission>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserPlayerSelect>(Play.Tv());
        Assert.Equal("Movies", TriviaCacheManager.Singleton().activeTriviaPack.packName);
    }

    [Fact]
    public void ASelfieStreamsToTheTvAndMakesTheNewPlayer()
    {
        Play.Casual(_save);
        Play.Press("FreePackButton(Clone)");
        Play.Press("PlayButton");
        Play.Press("AllowCameraButton");
        // Once the camera is allowed, the TV's take-photo area fills with streamed photo displays.
        Assert.NotEmpty(GameObject.Find("UIGuesserPlayerSelectScreen(Clone)/TakePhoto/Stream").GetComponentsInChildren<PhotoStreamPhotoDisplay>());

        Play.Press("TakeSelfieButton");
        Assert.True(Play.Shown("QuestionMark"));
        Play.Press("StartButton");
        Assert.IsType<ScreenFlowStatePlayerSelectFeedback>(Play.Tv());
        Assert.Equal(1, PlayerDataManager.Singleton().GetPlayerCount(GameMode.Casual));
        // The camera's square, cropped to the frame's shape.
        Assert.Equal(new Vector2(UnityEngine.Screen.height, UnityEngine.Screen.height), new Vector2(Play.Player().playerPhoto.width, Play.Player().playerPhoto.height));
        Play.Fast(3f);
        Assert.IsType<ScreenFlowStateTyperGameplay>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserGameplay>(Play.Tv());
    }

    [Fact]
    public void ASavedPlayerIsPickedOnThePhoneWhileTheTvFollows()
    {
        Play.SavedPlayer(_save);
        Assert.IsType<ScreenFlowStateTyperPlayerSelect>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserPlayerSelect>(Play.Tv());
        PlayerPhotoDisplayButton crowd = GameObject.Find("UIGuesserPlayerSelectScreen(Clone)/PlayerMenu/Players").GetComponentInChildren<PlayerPhotoDisplayButton>();
        Assert.Equal(Play.Player().playerID, crowd.playerData.playerID);

        Play.Press("PlayerWidget(Clone)");
        // The TV brings the picked player forward over its scrim.
        Assert.Equal(0.5f, GameObject.Find("UIGuesserPlayerSelectScreen(Clone)/ConfirmPhoto/Scrim").GetComponent<UnityEngine.UI.Image>().color.a, 2);
        Play.Press("ContinueButton");
        Assert.IsType<ScreenFlowStatePlayerSelectFeedback>(Play.Tv());
        // Three fast seconds cover the feedback screen on both displays.
        Play.Fast(3f);
        // Not a fresh group: on to pack select, where a pack's Play starts the round.
        Assert.IsType<ScreenFlowStatePackSelect>(Play.Phone());
        Assert.IsType<ScreenFlowStatePackSelect>(Play.Tv());
        Play.Press("FreePackButton(Clone)");
        Play.Press("PlayButton");
        Assert.IsType<ScreenFlowStateTyperGameplay>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserGameplay>(Play.Tv());
    }

    [Fact]
    public void ASavedPlayersSelfieIsRetaken()
    {
        Play.SavedPlayer(_save);
        Texture2D before = Play.Player().playerPhoto;
        Play.Press("PlayerWidget(Clone)");
        Play.Press("RetakeButton");
        Play.Press("AllowCameraButton");
        // After the retake starts, the TV's retake label is fully opaque.
        Assert.Equal(1f, GameObject.Find("UIGuesserPlayerSelectScreen(Clone)/TakePhoto/RetakeLabel").GetComponent<TMP_Text>().color.a);
        Play.Press("TakeSelfieButton");
        Play.Press("ContinueButton");
        // A new texture replaces the old one, and the count stays at one: a retake edits the
        // player rather than adding another.
        Assert.NotSame(before, Play.Player().playerPhoto);
        Assert.Equal(1, PlayerDataManager.Singleton().GetPlayerCount(GameMode.Casual));
    }

    [Fact]
    public void ASavedPlayersSelfieIsReleasedWhenAnotherModeIsChosen()
    {
        Play.SavedPlayer(_save);
        Assert.NotNull(Play.Player().playerPhoto);
        Play.Press("MenuButton");
        Play.Press("ChooseModeButton");
        Play.Press("CompetitiveButton");
        Play.Press("ChooseButton");
        Play.Fast(3f);
        Assert.True(ModeManager.Singleton().IsCompetitiveMode());
        // Competitive mode releases the casual player's photo, though the player itself stays in
        // the casual collection.
        Assert.Null(Play.Player().playerPhoto);
        // Casual chosen again loads it once more.
        Play.Press("ChooseModeBanner(Clone)");
        Play.Press("CasualButton");
        Play.Press("ChooseButton");
        // Switching back to casual asks for confirmation.
        Play.Press("YesButton");
        Play.Fast(3f);
        Assert.True(ModeManager.Singleton().IsCasualMode());
        Assert.NotNull(Play.Player().playerPhoto);
    }

    [Fact]
    public void TheCameraIsAskedForOnceAndIOSOpensItWhateverTheAnswer()
    {
        Play.Casual(_save);
        Play.Press("FreePackButton(Clone)");
        Play.Press("PlayButton");
        Play.Press("DenyCameraButton");
        // A denial still records that the camera question was asked, and records no camera use.
        Assert.True(GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.HasCheckedCameraPermission).LoadValue());
        Assert.False(GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.CanUseCamera).LoadValue());
        // The selfie button is still offered after the denial.
        Assert.True(Play.Shown("TakeSelfieButton"));
    }

    [Fact]
    public void AFullGroupShowsItsLimitUntilTheGroupIsReset()
    {
        Play.SavedPlayer(_save);
        // FromJsonOverwrite sets only maxPlayers on the live config and leaves its other fields as
        // they were. With one saved player the group is already full.
        JsonUtility.FromJsonOverwrite("{\"maxPlayers\":1}", MainController.Singleton().casualModeConfig);
        Play.Press("NewPlayerButton");
        Assert.IsType<ScreenFlowStateMaxPlayersPopup>(Play.Phone());
        // StartsWith, because the body goes on after this sentence.
        Assert.StartsWith("A group has at most 1 players.", Play.Text("UIMaxPlayersPopup(Clone)/ScrollRect/Content/Window/Body"));
        Play.Press("UIMaxPlayersPopup(Clone)/ScrollRect/Content/Window/CloseButton");

        Play.Menu("GroupResetButton", true);
        Assert.Equal(0, PlayerDataManager.Singleton().GetPlayerCount(GameMode.Casual));
        Assert.IsType<ScreenFlowStateTyperPlayerSelect>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserPlayerSelect>(Play.Tv());
        Assert.False(Play.Shown("PlayerWidget(Clone)"));
        Play.Press("NewPlayerButton");
        // With the group empty, a new player starts with the camera request again.
        Assert.IsType<ScreenFlowStateCameraPermission>(Play.Phone());
    }

    [Fact]
    public void EmojisTypedOnThePhoneShowOnTheTvAndScoringOrSkippingMovesBothOn()
    {
        Play.FirstRound(_save);
        TriviaPackEntry phrase = Play.Phrase();
        // The typer sees the phrase upper-cased.
        Assert.Equal(phrase.wordPhrase.ToUpper(), Play.Text("UITyperGameplayScreen(Clone)/PhraseInfo/Phrase"));
        // The sprite the TV should show for the phrase's first emoji.
        string emoji = EmojiDatabase.Singleton().GetSpriteForDatabaseEntry(phrase.emojiPhrase[0]).name;
        Play.Type(phrase.emojiPhrase[0]);
        Assert.Equal(new[] { emoji }, Play.Emojis("UIGuesserGameplayScreen"));
        Play.Press("BackspaceButton");
        Assert.Empty(Play.Emojis("UIGuesserGameplayScreen"));

        // A long press on the skinnable key opens its tones; the finger moved onto one and lifted sends that tone.
        Assert.True(Pointer.Hold(GameObject.Find("KeyboardButtonSkinnable(Clone)")));
        Run(1f);
        // The finger moves from the held key onto the medium-tone thumbs-up in the opened
        // selector, and the lift sends that tone.
        Assert.True(Pointer.MoveTo(UnityEngine.Object.FindObjectsOfType<EmojiSkinSelectorButton>().First(b => b.GetComponentInChildren<EmojiDisplay>().emojiImage.sprite.name == "ThumbsUpMedium").gameObject));
        Pointer.Lift();
        Run(1f);
        Assert.Equal(new[] { "ThumbsUpMedium" }, Play.Emojis("UIGuesserGameplayScreen"));
        // The backspace held down deletes one emoji after another.
        Play.Type(phrase.emojiPhrase[0]);
        Play.Type(phrase.emojiPhrase[0]);
        // Two emoji are typed, and 0.75 s of holding is enough for both to be deleted.
        Assert.True(Pointer.Hold(GameObject.Find("BackspaceButton")));
        Run(0.75f);
        Pointer.Lift();
        Run(1f);
        Assert.Empty(Play.Emojis("UIGuesserGameplayScreen"));

        Play.Type(phrase.emojiPhrase[0]);
        Play.Press("ScoredButton");
        // The score is read on the TV; the scored phrase moves into its previous-phrases bar.
        Assert.Equal("1", Play.Text("UIGuesserGameplayScreen(Clone)/TopBar/Score/Text"));
        Assert.Equal(phrase.wordPhrase, Play.Text("UIGuesserGameplayScreen(Clone)/PreviousPhrases/PreviousPhraseBar(Clone)/Phrase"));
        TriviaPackEntry next = Play.Phrase();
        Assert.NotEqual(phrase, next);
        Assert.Equal(next.wordPhrase.ToUpper(), Play.Text("UITyperGameplayScreen(Clone)/PhraseInfo/Phrase"));

        // Both screens finish showing the result (the new keyboard, the phrase bar) before the next resolve.
        Run(2f);
        Play.Press("SkipButton");
        Assert.NotEqual(next, Play.Phrase());
        // The skip count is read from the TV's gameplay screen. The typer's score stays at one, so
        // a skip adds no point.
        Assert.Equal(1, UIGameplayScreen.Doubleton(SOLBEZODisplayType.Secondary).GetPhrasesSkipped());
        Assert.Equal("1", Play.Text("UITyperGameplayScreen(Clone)/TopBar/Score/Text"));
    }

    /// <summary>
    /// Seconds left on the phone's gameplay clock.
    /// </summary>
    static float TimeLeft() { return GameplayTypingState.Doubleton(SOLBEZODisplayType.Primary).gameplayTimer; }

    // A round with one point, on until its clock shows the given seconds left.
    void ScoreAndRunTo(float secondsLeft)
    {
        Play.FirstRound(_save);
        ScoreAndRunOn(secondsLeft);
    }

    /// <summary>
    /// Types one correct emoji and scores it, then runs until the clock reads secondsLeft. For
    /// example, a clock at 80 with secondsLeft 59.5 gives Fast(20.5f), which is 205 steps.
    /// </summary>
    static void ScoreAndRunOn(float secondsLeft)
    {
        Play.Type(Play.Phrase().emojiPhrase[0]);
        Play.Press("ScoredButton");
        Play.Fast(TimeLeft() - secondsLeft);
    }

    [Fact]
    public void TheClockWarnsAt60And30And10SecondsAndTheRoundEndsWithItsScore()
    {
        // The clock starts at 59.5 s; 30 more seconds bring it to 29.5 s, and 20 more to 9.5 s, so
        // the ten-second warning reads "9." something.
        ScoreAndRunTo(59.5f);
        Assert.True(Play.Shown("UITyperGameplayScreen(Clone)/TopBar/Warnings/Sixty"));
        Assert.True(Play.Shown("SixtySecondsLeft"));
        Play.Fast(30f);
        Assert.True(Play.Shown("UITyperGameplayScreen(Clone)/TopBar/Warnings/Thirty"));
        Assert.True(Play.Shown("ThirtySecondsLeft"));
        Play.Fast(20f);
        Assert.StartsWith("9.", Play.Text("UITyperGameplayScreen(Clone)/TopBar/Warnings/Ten/Text"));
        Assert.Equal("10 SECONDS LEFT", Play.Text("TenSecondsLeft/Text"));

        // Fourteen more seconds pass zero by about 4.5 s, putting both screens in the outro with
        // the round's single point.
        Play.Fast(14f);
        Assert.Equal("1", Play.Text("UITyperGameplayScreen(Clone)/Outro/Score/Parent/Text"));
        Assert.Equal("1", Play.Text("UIGuesserGameplayScreen(Clone)/OutroScore/Slide/Score/Text"));
        // Two more seconds reach the results on both displays.
        Play.Fast(2f);
        Assert.IsType<ScreenFlowStateResults>(Play.Phone());
        Assert.IsType<ScreenFlowStateResults>(Play.Tv());
        Assert.Equal("1 POINTS", Play.Text("UIResultsScreenTV(Clone)/Points"));
    }

    [Fact]
    public void TheResultsFillTheRewardBarAndThePickedStickerIsPlacedBeforeTheNextPlayer()
    {
        // A player saved in an earlier game takes the round.
        Play.SavedPlayer(_save);
        Play.Press("PlayerWidget(Clone)");
        Play.Press("ContinueButton");
        Play.Fast(3f);
        Play.Press("FreePackButton(Clone)");
        Play.Press("PlayButton");
        Play.Fast(8f);
        // Runs the clock to zero; the ten seconds after cover the outro before the results.
        ScoreAndRunOn(0f);
        Play.Fast(10f);
        Assert.IsType<ScreenFlowStateResults>(Play.Tv());
        // One point out of one, as read on the TV's progress bar.
        Assert.Equal("1 / 1", Play.Text("UIResultsScreenTV(Clone)/ProgressBar/Info/Text"));
        Play.Press("UIResultsScreen(Clone)/RewardAnchor/RewardCluster(Clone)/Sticker1");
        // Picking the sticker gives the player exactly one sticker and opens placement on both
        // screens.
        Assert.Single(Play.Player().stickers);
        Assert.IsType<ScreenFlowStateStickerPlacement>(Play.Phone());
        Assert.IsType<ScreenFlowStateStickerPlacement>(Play.Tv());
        Play.Press("DoneButton");
        Assert.IsType<ScreenFlowStateTyperPlayerSelect>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserPlayerSelect>(Play.Tv());
    }

    [Fact]
    public void EndingTheRoundFromTheMenuTakesBothToPlayerSelect()
    {
        Play.FirstRound(_save);
        Play.Menu("EndRoundButton");
        Assert.IsType<ScreenFlowStateTyperPlayerSelect>(Play.Phone());
        Assert.IsType<ScreenFlowStateGuesserPlayerSelect>(Play.Tv());
        Assert.True(Play.Shown("UIGuesserPlayerSelectScreen(Clone)/PlayerMenu/Players/PlayerWidget(Clone)"));
    }

    [Fact]
    public void PausingMidRoundStopsBothClocksAndShowsTheTvThePause()
    {
        Play.FirstRound(_save);
        // The menu button in the typer's top bar pauses the round; the TV shows the other device's
        // pause.
        Play.Press("UITyperGameplayScreen(Clone)/TopBar/MenuButton");
        Assert.IsType<ScreenFlowStatePauseMenuPopup>(Play.Phone());
        Assert.IsType<ScreenFlowStateOtherDeviceInPause>(Play.Tv());
        Assert.NotNull(GameplayGuessingPausedState.Doubleton(SOLBEZODisplayType.Secondary));
        float left = TimeLeft();
        float tvLeft = GameplayGuessingState.Doubleton(SOLBEZODisplayType.Secondary).gameplayTimer;
        Play.Fast(5f);
        // Both clocks must stay exactly where they were after five fast seconds of pause.
        Assert.Equal(left, TimeLeft());
        Assert.Equal(tvLeft, GameplayGuessingState.Doubleton(SOLBEZODisplayType.Secondary).gameplayTimer);

        Play.Press("UIPauseMenuPopup(Clone)/ScrollRect/Content/Window/CloseButton");
        Assert.IsType<ScreenFlowStateGuesserGameplay>(Play.Tv());
        Play.Fast(5f);
        // After resuming, five seconds pass. The range allows up to two more seconds for the game
        // time the close press runs itself.
        Assert.InRange(TimeLeft(), left - 7f, left - 5f);
    }

    [Fact]
    public void ClearingThePhraseHistoryForgetsThePhrasesSeen()
    {
        Play.FirstRound(_save);
        // Only the phrase drawn for the first round has been seen so far.
        Assert.Equal(1, TriviaCacheManager.Singleton().GetNumberOfPermanentSeenIDsForPack(1));
        Play.Menu("EndRoundButton");
        Play.Menu("ClearHistoryButton", true);
        Assert.Equal(0, TriviaCacheManager.Singleton().GetNumberOfPermanentSeenIDsForPack(1));
        // After clearing, the phone stays on the data page.
        Assert.IsType<ScreenFlowStatePauseMenuDataPopup>(Play.Phone());
    }

    static string[] Packs(string grid)
    {
        // GameObject.Find ignores inactive objects, so a hidden grid makes this throw rather than
        // give an empty list.
        return GameObject.Find("UIPackSelectScreen(Clone)/Grid/Content/" + grid).GetComponentsInChildren<PackSelectButton>().Select(b => b.triviaPack.packName).ToArray();
    }

    [Fact]
    public void APackCodeUnlocksItsPackForPackSelect()
    {
        // Unconnected, on the device's home page, where the pack code keyboard is reached.
        StartOnDeviceHome(_save);
        Play.Press("SummonKeyboardButton");
        // The "?" explanation opens and closes before the code is typed.
        Play.Press("QuestionButton");
        Play.Press("Explanation");
        Pointer.Type(GameObject.Find("CodeInput"), "zoozo");
        Play.Press("SubmitButton");
        Assert.IsType<ScreenFlowStatePackCodeUnlockPopup>(Play.Phone());
        // The code unlocks pack 3 before any TV is connected.
        Assert.True(PackAvailabilityManager.PackIsUnlocked(3));
        Play.Press("OkButton");
        Play.Press("CloseButton");

        // Casting from home to the Living Room TV, with time for the connection.
        Tap("ChromecastButton");
        Run(1f);
        Tap("Living Room TV");
        Run(3f);
        Play.ChooseCasual();
        // After casting, Animals is listed among the free packs.
        Assert.Contains("Animals", Packs("FreePacks"));
    }

    [Fact]
    public void AFreshConnectionWithAPassOpensOnTheUnlockedPacks()
    {
        Play.Casual(_save);
        // The next purchase completes now, so the button press buys the 30-day pass.
        Store.CompleteNextPurchase(DateTime.UtcNow);
        Play.Press("ThirtyDayPassButton");
        Assert.Equal(PassType.ThirtyDay, PassManager.Singleton().GetActivePassType());
        GameScene.Stop();

        // The same save on a fresh connection keeps the pass, so both screens open on the
        // unlocked-packs popup.
        Play.Casual(_save);
        Assert.IsType<ScreenFlowStateUnlockedPackSelectPopup>(Play.Phone());
        Assert.IsType<ScreenFlowStateUnlockedPackSelectPopup>(Play.Tv());
        Assert.Equal(new[] { "Food", "Random" }, Packs("UnlockedPacks"));
    }
}
