/*
 * Saves the device console's buffered log entries to DeviceConsole.log under
 * Application.persistentDataPath, placing each save as a new session block after whatever the file
 * already holds. CreateLogFileString formats the buffer, and SaveLogFile adds a header and writes
 * the file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Ixverix.DeviceConsole;

public class DeviceConsoleLogSaveButton : InputListenerButton
{
    protected static string _oldLogData = string.Empty;

    /// <summary>
    /// Each entry becomes its type followed by a colon on one line, then the message on the next
    /// line, then the stack trace and a blank line.
    /// </summary>
    protected string CreateLogFileString()
    {
        string readString = string.Empty;

        LinkedList<LogEntry> logData = LogHandler.LogBuffer.Logs;

        foreach (LogEntry logEntry in logData)
        {
            readString += logEntry.logType.ToString() + ": " + '\n';
            readString += logEntry.message + '\n';
            readString += logEntry.stackTrace + '\n' + '\n';
        }

        return readString;
    }

    public void SaveLogFile()
    {
        string loggerFilename = "DeviceConsole.log";

        if (System.IO.File.Exists(Application.persistentDataPath + "/" + loggerFilename))
        {
            _oldLogData = System.IO.File.ReadAllText(Application.persistentDataPath + "/" + loggerFilename);
        }

        string readString = "Session: " + System.DateTime.Now.ToShortDateString() + "   " + System.DateTime.Now.ToShortTimeString() + '\n' + '\n';
        readString += CreateLogFileString();

        // Both branches put the new block after the earlier text; the append branch also adds a
        // line break at the end through WriteLine.
        if (_oldLogData == string.Empty)
        {
            using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/" + loggerFilename, true))
            {
                writer.WriteLine(readString);
            }
        }
        else
        {
            File.WriteAllText(Application.persistentDataPath + "/" + loggerFilename, _oldLogData + readString);
        }

        Debug.Log("Saved Log File");
    }
}
