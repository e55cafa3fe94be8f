using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Host
{
    // Scene "Game": one root object per 001_Photon/Settings/*.json. The host and the tests start the game through it.
    public static class GameScene
    {
        public static void Start(string saveDir, RuntimePlatform platform)
        {
            // The game's scripts, as Unity loads them before the first scene.
            Assembly.Load("Game");
            Engine.Boot(Root(), saveDir, platform);
            Engine.SceneLoader = Load;
            Load("Game");
        }

        // The checkout this host was built from, if it is still there; else the engine looks around the working folder.
        static string Root()
        {
            foreach (AssemblyMetadataAttribute a in typeof(GameScene).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
            {
                if (a.Key == "ProjectRoot" && Directory.Exists(Path.Combine(a.Value, "001_Photon")))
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
            if (name != "Game")
            {
                throw new ArgumentException("No scene named '" + name + "'.");
            }
            string[] files = Directory.GetFiles(Path.Combine(Engine.ProjectRoot, "001_Photon", "Settings"), "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            Engine.BuildScene(files);
        }
    }
}
