using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Host
{
    // Scene "Game": one root object per Game/Settings/*.json. The host and the tests start the game through it.
    // A debug start is the game's debug build (a development build): of Game/Settings/Debug, a numbered file is one
    // more object of scene "Game" and any other file overwrites the Resources asset of its name; each tool adds the
    // objects of Settings/Debug/Tools/<tool>.json. A debug start may load a sample scene of the Weltafen SDK instead of
    // "Game": the SDK's VsUI prefab and the objects of Weltafen/Settings/<scene>.
    public static class GameScene
    {
        static bool s_debug;
        static string[] s_tools;
        // The debug build's own assets, held so that an unload of unused assets doesn't read the defaults back.
        static readonly List<UnityEngine.Object> s_debugAssets = new List<UnityEngine.Object>();

        public static void Start(string saveDir, RuntimePlatform platform, bool debug = false, string scene = "Game", params string[] tools)
        {
            // The game's scripts, as Unity loads them before the first scene.
            Assembly.Load("Game");
            Engine.Boot(Root(), saveDir, platform);
            Engine.DevelopmentBuild = s_debug = debug;
            s_tools = tools;
            s_debugAssets.Clear();
            foreach (string file in debug ? Files("Game", "Settings", "Debug") : new string[0])
            {
                if (!Numbered(file))
                {
                    s_debugAssets.Add(Resources.Load(Path.GetFileNameWithoutExtension(file)));
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), s_debugAssets[s_debugAssets.Count - 1]);
                }
            }
            Engine.SceneLoader = Load;
            Load(scene);
        }

        static string[] Files(params string[] folder)
        {
            return Directory.GetFiles(Path.Combine(Engine.ProjectRoot, Path.Combine(folder)), "*.json");
        }

        static bool Numbered(string file) { return char.IsDigit(Path.GetFileName(file)[0]); }

        // The checkout this host was built from, if it is still there; else the engine looks around the working folder.
        static string Root()
        {
            foreach (AssemblyMetadataAttribute a in typeof(GameScene).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
            {
                if (a.Key == "ProjectRoot" && Directory.Exists(Path.Combine(a.Value, "Game")))
                {
                    return a.Value;
                }
            }
            return null;
        }

        // Ends the game as Unity does on quit (OnApplicationQuit, then OnDisable/OnDestroy for every object).
        public static void Stop()
        {
            Engine.Shutdown();
        }

        static void Load(string name)
        {
            string sample = Path.Combine(Engine.ProjectRoot, "Weltafen", "Settings", name);
            string[] files;
            if (name == "Game")
            {
                string tools = Path.Combine(Engine.ProjectRoot, "Game", "Settings", "Debug", "Tools");
                files = Files("Game", "Settings");
                if (s_debug)
                {
                    files = files.Concat(Files("Game", "Settings", "Debug").Where(Numbered)).Concat(s_tools.Select(t => Path.Combine(tools, t + ".json"))).ToArray();
                }
            }
            else if (s_debug && Directory.Exists(sample))
            {
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("VsUI"));
                files = Files("Weltafen", "Settings", name);
            }
            else
            {
                throw new ArgumentException("No scene named '" + name + "'.");
            }
            string missing = files.FirstOrDefault(f => !File.Exists(f));
            if (missing != null)
            {
                throw new ArgumentException("No " + missing + ".");
            }
            Array.Sort(files, (a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
            Engine.BuildScene(files);
        }
    }
}
