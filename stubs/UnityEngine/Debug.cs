// Stand-in for UnityEngine.Debug (Unity engine): log lines on the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
