// Stand-in settings (no library) for the native dialog and permission stand-ins: what the "user" answers.
using System;
using System.Collections.Generic;
using AndroidRuntimePermissionsNamespace;

namespace StandIn
{
    public static class Plugins
    {
        // The button the user presses in a native dialog: yes (true) or no.
        public static bool DialogYes = true;

        // The date the user picks in the native date picker.
        public static DateTime PickedDate = new DateTime(2000, 1, 1);

        // The answer per Android permission name (e.g. "android.permission.CAMERA"); absent = Granted.
        public static readonly Dictionary<string, AndroidRuntimePermissions.Permission> Permissions = new Dictionary<string, AndroidRuntimePermissions.Permission>();
    }
}
