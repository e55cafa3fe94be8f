// Stand-in for UnityEngine.Debug (Unity engine): log lines on the console, also raised as Application.logMessageReceived.
using System;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return Engine.DevelopmentBuild; } }

        /// <summary>
        /// Every log reaches logMessageReceived with an empty stack trace, where Unity passes the
        /// script call stack.
        /// </summary>
        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), ""); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), ""); }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + exception);
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        // Plain logs to stdout, warnings and errors to stderr.
        static void Write(LogType type, string message, string stackTrace)
        {
            if (type == LogType.Log)
            {
                Console.WriteLine(message);
            }
            else
            {
                Console.Error.WriteLine("[" + type + "] " + message);
            }
            Application.RaiseLog(message, stackTrace, type);
        }
    }
}
