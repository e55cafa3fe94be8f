// Stand-in for Unity's Mobile Notifications package: the device's own notification setting for the app, as its settings
// app holds it (StandIn.Push.Allowed, the same answer the push registration stand-in gives).
namespace Unity.Notifications.Android
{
    public enum PermissionStatus { NotRequested, Allowed, Denied, DeniedDontAskAgain, RequestPending, NotificationsBlockedForApp }

    public static class AndroidNotificationCenter
    {
        public static PermissionStatus UserPermissionToPost
        {
            get { return StandIn.Push.Allowed ? PermissionStatus.Allowed : PermissionStatus.Denied; }
        }
    }
}

namespace Unity.Notifications.iOS
{
    public enum AuthorizationStatus { NotDetermined, Denied, Authorized, Provisional, Ephemeral }

    public struct iOSNotificationSettings
    {
        public AuthorizationStatus AuthorizationStatus { get; internal set; }
    }

    public static class iOSNotificationCenter
    {
        public static iOSNotificationSettings GetNotificationSettings()
        {
            return new iOSNotificationSettings { AuthorizationStatus = StandIn.Push.Allowed ? AuthorizationStatus.Authorized : AuthorizationStatus.Denied };
        }
    }
}
