using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using AndroidRuntimePermissionsNamespace;
using Host;
using Photon.Pun;
using Servers;
using StandIn;
using UnityEngine;
using Xunit;
using static Connect;

// This test process is an Android phone that types; the guesser is another phone (a host process) over the
// Photon relay, by room code.
public class PlayPhonesTests : IDisposable
{
    readonly PhotonRelay _relay = new PhotonRelay();
    readonly string _save = Path.Combine(Path.GetTempPath(), "play-phones-" + Guid.NewGuid().ToString("N"));

    public PlayPhonesTests()
    {
        _relay.Start(0);
    }

    public void Dispose()
    {
        GameScene.Stop();
        Plugins.Permissions.Clear();
        _relay.Stop();
        Directory.Delete(_save, true);
    }

    // Frames (with time for the relay's answers) until the condition holds, then a second for what it shows.
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(5);
        }
        Assert.True(done());
        Run(1f);
    }

    [Fact]
    public void WithoutTheCameraAnAndroidPhoneSendsAnEmojiPhotoInChunksForTheNewPlayer()
    {
        Plugins.Permissions["android.permission.CAMERA"] = AndroidRuntimePermissions.Permission.Denied;
        using Device tv = new Device(_relay.Port, "IPhonePlayer");
        tv.Send("wait 1", "tap IKnowHowButton", "wait 1", "tap PhoneButton");
        string code = Regex.Match(tv.WaitFor("RoomCode \""), "RoomCode \"([A-Z]{5})\"").Groups[1].Value;

        File.WriteAllText(Path.Combine(Directory.CreateDirectory(_save).FullName, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
        GameScene.Start(_save, RuntimePlatform.Android);
        PhotonNetwork.PhotonServerSettings.AppSettings.Port = _relay.Port;
        Run(1f);
        Play.Press("IKnowHowButton");
        Play.Press("SummonKeyboardButton");
        Pointer.Type(GameObject.Find("CodeInput"), code);
        Tap("SubmitButton");
        RunUntil(() => Play.Phone() is ScreenFlowStateChooseModePopup || Play.Phone() is ScreenFlowStatePackSelect);
        Play.ChooseCasual();
        RunUntil(() => Play.Phone() is ScreenFlowStatePackSelect);
        Play.Press("FreePackButton(Clone)");
        Tap("PlayButton");
        RunUntil(() => Play.Phone() is ScreenFlowStateCameraPermission);

        // Refused on Android: no camera, but the settings page and an emoji for a photo.
        Play.Press("DenyCameraButton");
        Play.Press("FixCameraButton");
        Assert.IsType<ScreenFlowStateCameraPermissionFix>(Play.Phone());
        Play.Press("CameraSettingsButton");
        Assert.IsType<ScreenFlowStateTyperPlayerSelect>(Play.Phone());
        Tap("BlankPhotoButton");
        Assert.True(PlayerDataManager.Singleton().ShouldSyncOverNetwork());
        RunUntil(() => Play.Shown("StartButton"));
        Tap("StartButton");
        RunUntil(() => Play.Phone() is ScreenFlowStateTyperGameplay);
        tv.WaitFor("UIGuesserGameplayScreen");

        // The other phone keeps the player: its player select shows it after the round.
        Tap("MenuButton");
        RunUntil(() => Play.Phone() is ScreenFlowStatePauseMenuPopup);
        Play.Press("EndRoundButton");
        Play.Press("YesButton");
        tv.WaitFor("PlayerWidget(Clone)");
    }
}
