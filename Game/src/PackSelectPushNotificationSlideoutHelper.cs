// States of the pack-select push notification slideout. The typer's slideout saves its state in
// GlobalData and the guesser's mirrors the typer's, so one state serves both roles.
public static class PackSelectPushNotificationSlideoutHelper
{
    public static PackSelectPushNotificationSlideout.State GetLastSavedState(SOLBEZODeviceRole deviceRole)
    {
        GlobalData globalData = GlobalDataManager.Singleton().globalData;
        return globalData != null ? globalData.packSelectPushNotificationSlideoutState : PackSelectPushNotificationSlideout.State.Disabled;
    }

    // Disabled while notifications are on. Otherwise it opens once this game has played
    // roundsInGameToTriggerPackSelectSlideout rounds, until that forced open has happened; after
    // that it keeps the state last saved (Disabled until it was ever shown).
    public static PackSelectPushNotificationSlideout.State GetCurrentIntendedState(SOLBEZODeviceRole deviceRole)
    {
        if (PushNotificationHelper.GetPushNotificationsEnabled())
        {
            return PackSelectPushNotificationSlideout.State.Disabled;
        }

        GlobalData globalData = GlobalDataManager.Singleton().globalData;
        bool forcedOpen = globalData != null && globalData.packSelectPushNotificationSlideoutForcedOpen;
        int roundsThisGame = AnalyticsManager.Singleton().roundsFinishedThisGamePref.LoadValue();

        if (!forcedOpen && roundsThisGame >= MainController.Singleton().pushNotificationConfig.roundsInGameToTriggerPackSelectSlideout)
        {
            return PackSelectPushNotificationSlideout.State.Open;
        }

        return GetLastSavedState(deviceRole);
    }
}
