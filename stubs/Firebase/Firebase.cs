// Stand-in for Firebase (FirebaseApp dependency check) and Firebase.Crashlytics: calls are kept in StandIn.AnalyticsLog.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    /// <summary>
    /// Only Available exists in this stub, so the check never reports the missing or outdated
    /// dependencies that the real Firebase enum's other values describe.
    /// </summary>
    public enum DependencyStatus
    {
        Available
    }

    public static class FirebaseApp
    {
        // Nothing to fix here: the check completes at once.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Crashlytics
{
    public static class Crashlytics
    {
        public static void Log(string message)
        {
            StandIn.AnalyticsLog.Add("Crashlytics", "Log", new Dictionary<string, object> { { "message", message } });
        }

        public static void LogException(Exception exception)
        {
            StandIn.AnalyticsLog.Add("Crashlytics", "LogException", new Dictionary<string, object>
            {
                { "type", exception.GetType().Name },
                { "message", exception.Message }
            });
        }

        public static void SetCustomKey(string key, string value)
        {
            StandIn.AnalyticsLog.Add("Crashlytics", "SetCustomKey", new Dictionary<string, object> { { key, value } });
        }
    }
}
