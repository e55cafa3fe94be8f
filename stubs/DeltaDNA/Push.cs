// Stand-in settings (no library) for the DeltaDNA push stand-in: the player's answer to the notification prompt, and the
// notification a launch comes from.
namespace StandIn
{
    public static class Push
    {
        // Whether the player allows the app's notifications; until then a push registration fails.
        public static bool Allowed;

        // The JSON payload of the notification the player opens the app from; null = opened from the home screen.
        public static string LaunchPayload;
    }
}
