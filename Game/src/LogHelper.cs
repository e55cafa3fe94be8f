/*
 * Writes the message to Unity's error log, then passes it to CrashlyticsManager under the given
 * exception name.
 */
using UnityEngine;

public static class LogHelper
{
    public static void LogErrorAndSendToCrashlytics(string message, string exceptionName)
    {
        Debug.LogError(message);
        CrashlyticsManager.LogException(exceptionName, message);
    }
}
