/*
 * Runs the game headless from the command line and drives it with text commands. Main parses the
 * options, starts the scene through GameScene, applies the relay port and compatibility-version
 * overrides, then loops: it runs queued stdin commands, steps the engine one fixed 1/60 s frame,
 * and sleeps to keep pace with the wall clock. A background thread only feeds lines into a shared
 * queue, and the main thread alone runs them, through Run, between frames. Find and Collect locate
 * objects by name for the touch commands, and Screen, PrintCanvases and Print write the visible UI
 * as an indented tree.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AndroidRuntimePermissionsNamespace;
using Photon.Pun;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // dotnet run --project host -- [--save DIR] [--platform NAME] [--photon-port N] [--compatibility-version V] [--debug]
    // [--debug-tool NAME]... [--scene NAME] [--launch-push PAYLOAD]: runs scene "Game" (--debug: the game's debug build; a
    // debug tool or another scene implies it, see GameScene; --launch-push: opened from that notification) at 60 frames a
    // second and reads the player's commands on stdin: tap NAME[#N], hold NAME (a finger goes down and stays), move NAME
    // (the held finger moves onto it), lift, drag NAME DX DY, type NAME TEXT, choose NAME OPTION, key KEYCODE,
    // wait SECONDS, screen, airplay on|off (the phone's screen mirroring), network on|off, background on|off, and the
    // answers to the OS's prompts: notifications allow|deny, permission NAME allow|deny|ask, dialog yes|no,
    // date YYYY-MM-DD; quit.
    public static class Program
    {
        /// <summary>
        /// Every loop pass advances the engine by exactly this much, whatever real time elapsed;
        /// "wait" also turns seconds into frames with it.
        /// </summary>
        const float FrameTime = 1f / 60f;
        /// <summary>
        /// Frames still to step before the next command is taken; "wait 0.5" sets round(0.5 /
        /// (1/60)) = 30, and the main loop counts it down once per frame.
        /// </summary>
        static int s_waitFrames;

        public static int Main(string[] args)
        {
            string save = "save";
            RuntimePlatform platform = RuntimePlatform.Android;
            int photonPort = 0;
            string version = null;
            bool debug = false;
            string scene = "Game";
            List<string> tools = new List<string>();
            // Steps by two because most options take a value; a missing value reads as "", so a
            // valued option with nothing after it falls through to the usage message.
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : "";
                if (args[i] == "--debug")
                {
                    debug = true;
                    // --debug takes no value, so stepping back one makes the next pass land on the
                    // following argument.
                    i--;
                }
                else if (args[i] == "--save" && value != "")
                {
                    save = value;
                }
                else if (args[i] == "--compatibility-version" && value != "")
                {
                    version = value;
                }
                else if (args[i] == "--debug-tool" && value != "")
                {
                    tools.Add(value);
                    // A debug tool, like another scene below, is only loaded by GameScene in a
                    // debug start, so either one turns debug on.
                    debug = true;
                }
                else if (args[i] == "--scene" && value != "")
                {
                    scene = value;
                    debug = true;
                }
                else if (args[i] == "--launch-push" && value != "")
                {
                    Push.LaunchPayload = value;
                }
                else if (!(args[i] == "--platform" && Enum.TryParse(value, true, out platform))
                    && !(args[i] == "--photon-port" && int.TryParse(value, out photonPort)))
                {
                    // Reached for an unknown option, or for --platform or --photon-port whose
                    // value doesn't parse; the && means TryParse only runs when the option name
                    // matches.
                    Console.Error.WriteLine("usage: Host [--save DIR] [--platform NAME] [--photon-port N] [--compatibility-version V] [--debug]"
                        + " [--debug-tool NAME]... [--scene NAME] [--launch-push PAYLOAD]");
                    return 2;
                }
            }
            try
            {
                // The save folder is made absolute against the launch directory; an unknown scene
                // or a missing settings file surfaces as ArgumentException and exits with the same
                // code 2 as a usage error.
                GameScene.Start(Path.GetFullPath(save), platform, debug, scene, tools.ToArray());
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            // The relay's port on this machine, and a build of another compatibility version (as another app release).
            if (photonPort > 0)
            {
                PhotonNetwork.PhotonServerSettings.AppSettings.Port = photonPort;
            }
            if (version != null)
            {
                // JsonConvert.ToString quotes and escapes the version, so any text yields valid
                // JSON, and FromJsonOverwrite changes only the _compatibilityVersion field of the
                // build settings.
                JsonUtility.FromJsonOverwrite("{\"_compatibilityVersion\":" + Newtonsoft.Json.JsonConvert.ToString(version) + "}", LorriNorBuildSettings.Singleton());
            }

            // A device keeps running when its input ends; only quit (or the game's own Application.Quit) ends it.
            ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
            // Console.ReadLine blocks, so reading on its own thread keeps frames stepping while
            // stdin is idle; the concurrent queue carries lines to the main thread.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Enqueue(line);
                }
            });
            // A background thread stuck in ReadLine doesn't keep the process alive once Main
            // returns.
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double due = 0;
            while (!Engine.QuitRequested)
            {
                // Commands run only between frames and only while no wait is pending, so lines
                // after "wait" stay queued until that many frames have stepped; a quit stops the
                // rest of the batch from being taken.
                while (s_waitFrames == 0 && !Engine.QuitRequested && commands.TryDequeue(out string line))
                {
                    Run(line.Trim());
                }
                if (Engine.QuitRequested)
                {
                    break;
                }
                Engine.Step(FrameTime);
                if (s_waitFrames > 0)
                {
                    s_waitFrames--;
                }
                // due is the wall-clock deadline of the frame just stepped; keeping it no more
                // than 0.25 s behind the clock means that after a stall the loop runs at most
                // about 15 frames back to back to catch up instead of replaying every missed
                // frame.
                due = Math.Max(due + FrameTime, clock.Elapsed.TotalSeconds - 0.25);
                double ahead = due - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
            GameScene.Stop();
            return 0;
        }

        static void Run(string line)
        {
            // Blank lines and lines starting with "#" are skipped, so command scripts can hold
            // comments.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            // Only the first space splits, giving the command word and everything after it as one
            // argument.
            string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            // type, choose and permission take an object's or permission's name, then the rest of the line.
            string[] named = arg.Split(' ', 2);
            string rest = named.Length > 1 ? named[1] : "";
            try
            {
                switch (parts[0])
                {
                    case "tap":
                    case "hold":
                        GameObject target = Find(arg);
                        // Find already prints why a name matched nothing, so only a refused touch
                        // is reported here.
                        if (target != null && !(parts[0] == "tap" ? Pointer.Tap(target) : Pointer.Hold(target)))
                        {
                            Console.WriteLine("> " + arg + " can't be touched");
                        }
                        break;
                    case "move":
                        GameObject onto = Find(arg);
                        if (onto != null && !Pointer.MoveTo(onto))
                        {
                            Console.WriteLine("> no finger is down");
                        }
                        break;
                    case "lift":
                        Pointer.Lift();
                        break;
                    case "drag":
                        // The name may hold spaces; the distance is the last two words.
                        string[] words = arg.Split(' ');
                        // "drag Slider Handle 10 -5" gives the name "Slider Handle" and a move of
                        // (10, -5); the numbers are parsed with the invariant culture, so "." is
                        // always the decimal point.
                        string name = string.Join(" ", words, 0, Math.Max(words.Length - 2, 0));
                        GameObject dragged = Find(name);
                        if (dragged != null && !Pointer.Drag(dragged, new Vector2(float.Parse(words[words.Length - 2], System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(words[words.Length - 1], System.Globalization.CultureInfo.InvariantCulture))))
                        {
                            Console.WriteLine("> " + name + " can't be touched");
                        }
                        break;
                    case "type":
                        GameObject input = Find(named[0]);
                        if (input != null && !Pointer.Type(input, rest))
                        {
                            Console.WriteLine("> " + named[0] + " takes no text");
                        }
                        break;
                    case "choose":
                        GameObject dropdown = Find(named[0]);
                        if (dropdown != null && !Pointer.Choose(dropdown, rest))
                        {
                            Console.WriteLine("> " + named[0] + " has no option " + rest);
                        }
                        break;
                    case "key":
                        // Key names are matched case-insensitively; an unknown name throws
                        // ArgumentException, which the catch below prints.
                        Engine.PressKey(Enum.Parse<KeyCode>(arg, true));
                        break;
                    case "wait":
                        // "wait 0" rounds to no frames and has no effect.
                        s_waitFrames = (int)Math.Round(double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / FrameTime);
                        break;
                    case "screen":
                        Screen();
                        break;
                    case "airplay":
                        AirPlay.SetMirroring(arg == "on");
                        break;
                    case "network":
                        // Any argument other than "off" turns the network on as LAN reachability;
                        // airplay and background likewise switch on only for exactly "on".
                        Engine.InternetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "background":
                        Engine.Pause(arg == "on");
                        break;
                    case "notifications":
                        Push.Allowed = arg == "allow";
                        break;
                    case "permission":
                        // "allow" grants and "ask" leaves the permission to be asked; any other
                        // word denies it.
                        Plugins.Permissions[named[0]] = rest == "allow" ? AndroidRuntimePermissions.Permission.Granted
                            : rest == "ask" ? AndroidRuntimePermissions.Permission.ShouldAsk : AndroidRuntimePermissions.Permission.Denied;
                        break;
                    case "dialog":
                        Plugins.DialogYes = arg == "yes";
                        break;
                    case "date":
                        // A date in any other layout throws FormatException and is reported,
                        // leaving the picked date as it was.
                        Plugins.PickedDate = DateTime.ParseExact(arg, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Console.WriteLine("> unknown command: " + line);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // These come from bad arguments (numbers, key names, dates) and are echoed as "> "
                // lines instead of going to the game's log.
                Console.WriteLine("> " + e.Message);
            }
            catch (Exception e)
            {
                // As in Unity, an exception in an event handler is logged and the game goes on.
                UnityEngine.Debug.LogException(e);
            }
        }

        // The active object NAME (NAME#2 = the second one), in hierarchy order.
        static GameObject Find(string name)
        {
            // "Button#2" searches "Button" and takes the second match; the suffix is looked for
            // only when "#" isn't the first character.
            int n = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            {
                name = name.Substring(0, hash);
            }
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in Engine.GetRootObjects())
            {
                Collect(root.transform, name, found);
            }
            // Callers treat null as "already reported" and do nothing; the message shows "#n" only
            // when n is above 1.
            if (n < 1 || n > found.Count)
            {
                Console.WriteLine("> no active object " + name + (n > 1 ? "#" + n : ""));
                return null;
            }
            return found[n - 1];
        }

        static void Collect(Transform t, string name, List<GameObject> found)
        {
            // An inactive object hides its whole subtree; names must match exactly, and the
            // depth-first walk numbers matches in hierarchy order.
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            if (t.name == name)
            {
                found.Add(t.gameObject);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), name, found);
            }
        }

        // Each active canvas (not inside another) as a tree of its active objects.
        static void Screen()
        {
            foreach (GameObject root in Engine.GetRootObjects())
            {
                PrintCanvases(root.transform);
            }
            // Marks the end of one screen dump on stdout.
            Console.WriteLine("--");
        }

        static void PrintCanvases(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            Canvas canvas = t.GetComponent<Canvas>();
            // The topmost enabled canvas is printed whole and not searched further, so nested
            // canvases appear inside their parent's tree.
            if (canvas != null && canvas.enabled)
            {
                List<string> lines = new List<string>();
                // Lines are gathered first because Print decides whether to keep a parent line
                // only after visiting its children.
                Print(t, 0, lines);
                lines.ForEach(Console.WriteLine);
                return;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                PrintCanvases(t.GetChild(i));
            }
        }

        // One line per active object: name, "text", [on]/[off] for toggles, <sprite>, a scroll view's [scrolled X, Y] (0 to 1
        // from the left and bottom); objects faded out by a CanvasGroup
        // show as (faded); objects with nothing to show (no text, toggle, sprite or button, none below) are left out.
        static bool Print(Transform t, int depth, List<string> lines)
        {
            string line = new string(' ', depth * 2) + t.name;
            // When an object has both, the legacy Text is the one read.
            Graphic label = (Graphic)t.GetComponent<Text>() ?? t.GetComponent<TMP_Text>();
            string s = label is Text text ? text.text : label is TMP_Text tmp ? tmp.text : null;
            // Buttons and other Selectables count as content even without text.
            bool content = t.GetComponent<Selectable>() != null;
            // Fully transparent text is ignored; newlines become spaces, and text over 60
            // characters is cut to 57 plus "...", 60 in all.
            if (!string.IsNullOrEmpty(s) && label.color.a > 0f)
            {
                s = s.Replace("\n", " ");
                line += " \"" + (s.Length > 60 ? s.Substring(0, 57) + "..." : s) + "\"";
                content = true;
            }
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null)
            {
                line += toggle.isOn ? " [on]" : " [off]";
            }
            Image image = t.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                line += " <" + image.sprite.name + ">";
                content = true;
            }
            ScrollRect scroll = t.GetComponent<ScrollRect>();
            if (scroll != null)
            {
                line += " [scrolled " + scroll.horizontalNormalizedPosition.ToString("0.00") + ", " + scroll.verticalNormalizedPosition.ToString("0.00") + "]";
            }
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            // A faded-out group is printed as one line without its children and always counts as
            // content.
            if (group != null && group.alpha <= 0f)
            {
                lines.Add(line + " (faded)");
                return true;
            }
            // Remembering the position lets the parent line be inserted above its children's lines
            // once it is known that something below it was kept.
            int at = lines.Count;
            for (int i = 0; i < t.childCount; i++)
            {
                // The parent is already active in the hierarchy, so a child's own active flag
                // decides whether it is visible.
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    content |= Print(t.GetChild(i), depth + 1, lines);
                }
            }
            if (content)
            {
                lines.Insert(at, line);
            }
            return content;
        }
    }
}
