using System;
using System.IO;
using System.Threading;
using Host;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Weltafen;
using Xunit;

// Weltafen's developer tools in the debug build, against the stand-in server on localhost:4000: the dev keys and log
// viewer in scene "Game", and the SDK's sample scenes (HostGameExample, VsUI_DemoGame).
public class DebugWeltafenTests : IDisposable
{
    /// <summary>
    /// The folder name includes a fresh GUID, so each test instance gets its own PlayerPrefs.
    /// </summary>
    readonly string _save = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "debug-weltafen-" + Guid.NewGuid().ToString("N"))).FullName;
    readonly Servers.WeltafenServer _server;

    public DebugWeltafenTests()
    {
        // This is written before any GameScene.Start, so the scene reads it when it loads.
        File.WriteAllText(Path.Combine(_save, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
        _server = new Servers.WeltafenServer(null);
        _server.Start(4000);
    }

    public void Dispose()
    {
        // Teardown runs in reverse order of setup: first the scene, then the server it talks to,
        // then the save folder it used.
        GameScene.Stop();
        _server.Stop();
        Directory.Delete(_save, true);
    }

    // Frames with real time passing too (the server answers on other threads).
    static void Run(float seconds)
    {
        // The count is seconds × 60 frames. For example, Run(0.5f) takes 30 steps of 1/60 s, each
        // followed by a 2 ms sleep.
        for (int i = 0; i < seconds * 60f; i++)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(2);
        }
    }

    // Until the server's answer has arrived (at most 20 s of real time).
    static void Until(Func<bool> done)
    {
        // The deadline is wall-clock time, and each pass runs 0.1 s (6 frames). If done never
        // becomes true, the loop just returns and the caller's asserts report the failure.
        DateTime end = DateTime.UtcNow.AddSeconds(20);
        while (!done() && DateTime.UtcNow < end)
        {
            Run(0.1f);
        }
    }

    static void Tap(string name)
    {
        // The object's name is the assert message, so a failed tap says what was missing.
        Assert.True(Pointer.Tap(GameObject.Find(name)), name);
        Run(0.5f);
    }

    static void Press(KeyCode key)
    {
        Engine.PressKey(key);
        Run(0.5f);
    }

    [Fact]
    public void DevKeysOpenWeltafenPagesAndTheLogViewerShowsTheLatestLogs()
    {
        GameScene.Start(_save, RuntimePlatform.Android, true);
        Run(2f);
        Press(KeyCode.F1);
        Assert.Equal(VsUIPage.AboutWeltafen, VsUI.Singleton.CurrentPage);
        Press(KeyCode.F4);
        Assert.Equal(VsUIPage.Login, VsUI.Singleton.CurrentPage);
        Press(KeyCode.RightBracket);
        // RightBracket shows the spinner and LeftBracket hides it again.
        Assert.True(VsLoadingSpinner.Singleton.IsActive);
        Press(KeyCode.LeftBracket);
        Assert.False(VsLoadingSpinner.Singleton.IsActive);

        // The viewer keeps the last five logs in its five rows.
        Tap("Show Button");
        // This line is logged before five more, so with only five rows it must be pushed out.
        Debug.Log("overwritten");
        for (int i = 1; i <= 5; i++)
        {
            Debug.Log("log line " + i);
        }
        Text[] items = GameObject.Find("VsDebugUI/Parent").GetComponentsInChildren<Text>();
        Assert.Contains(items, t => t.text == "log line 5");
        Assert.DoesNotContain(items, t => t.text == "overwritten");
    }

    [Fact]
    public void TheSampleHostsStartTheSdkWithTheirPlayerIds()
    {
        GameScene.Start(_save, RuntimePlatform.Android, true, "HostGameExample");
        Run(3f);
        // Region confirmation needs the server's answer, so the test polls for it before
        // asserting.
        Until(() => VersusManager.Singleton.ValidRegionConfirmed);
        Assert.True(VersusManager.Singleton.IsInitialized);
        Assert.True(VersusManager.Singleton.ValidRegionConfirmed);
        Assert.Equal("Local", GameObject.Find("Dropdown_ServerEnvironment/Label").GetComponent<Text>().text);
        Assert.True(Pointer.Type(GameObject.Find("InputField_ExternalPlayerId"), "sample-player"));
        Tap("Button_Reinit");
        Assert.Equal("sample-player", VersusManager.Singleton.ExternalPlayerId);
        Tap("Panel_PostEvent_Duration/StartTime/Button_Now");
        // "d" is the short-date format of the current culture, so the label must begin with
        // today's date in that same form.
        Assert.StartsWith(DateTime.UtcNow.ToString("d"), GameObject.Find("StartTime/Text_Time").GetComponent<Text>().text);
        Tap("Button_Weltafen");
        Run(1f);
        Assert.Equal(VsUIPage.AboutWeltafen, VsUI.Singleton.CurrentPage);
        // The first sample scene is stopped before the second one starts in the same test.
        GameScene.Stop();

        GameScene.Start(_save, RuntimePlatform.Android, true, "VsUI_DemoGame");
        Run(2f);
        // The demo scene sets its own id, not the "sample-player" typed earlier.
        Assert.Equal("demo-player", VersusManager.Singleton.ExternalPlayerId);
    }
}
