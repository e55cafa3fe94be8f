// Stand-in for AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions (Android runtime permissions plugin): answers from StandIn.Plugins.Permissions.
namespace AndroidRuntimePermissionsNamespace
{
    public static class AndroidRuntimePermissions
    {
        public enum Permission
        {
            Denied,
            Granted,
            ShouldAsk
        }

        public static Permission CheckPermission(string permission)
        {
            Permission answer;
            return StandIn.Plugins.Permissions.TryGetValue(permission, out answer) ? answer : Permission.Granted;
        }

        // The user answers at once with the configured answer.
        public static Permission RequestPermission(string permission)
        {
            return CheckPermission(permission);
        }
    }
}
