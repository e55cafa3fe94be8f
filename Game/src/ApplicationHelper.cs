using UnityEngine;
using System.Diagnostics;

/// <summary>
/// This class just exists to wrap the Diagnostics library. Decoupling the Unity application from the Diagnostics
/// library lets us create files that compile regardless of our solution being generated/user generating it.
/// </summary>
public static class ApplicationHelper
{
    public static string GetAppVersion()
    {
        return Application.version;
    }

    public static void Quit()
    {
        // Outside the editor the process is killed at once, so no quit callbacks or pending saves
        // run; in the editor Application.Quit is used instead.
        if (!Application.isEditor)
        {
            Process.GetCurrentProcess().Kill();
        }
        else
        {
            Application.Quit();
        }
    }
}
