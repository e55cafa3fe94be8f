using UnityEngine;
using Xunit;

// The push permission the prompts read (PushNotificationHelper), as the OS push service answers it.
public class PushRulesTests
{
    [Fact]
    public void OnlyARegistrationThePlayerAskedForCanDeclinePushes()
    {
        RulesWorld.Boot();
        GameObject analytics = new GameObject("AnalyticsManager");
        analytics.SetActive(false);
        RulesWorld.Set(analytics.AddComponent<AnalyticsManager>(), "_customerSupportConfig", ScriptableObject.CreateInstance<CustomerSupportConfig>());
        analytics.SetActive(true);
        PushNotificationHelper push = new PushNotificationHelper();

        // The registration made at launch fails (no push service here): nothing was asked yet.
        StandIn.Engine.Step(0.1f);
        Assert.Equal(AnalyticsManager.NotificationPermission.Unset, PushNotificationHelper.GetNotificationPermissionState());

        bool? hadAnswered = null;
        push.RegisterForNotifications(answered => hadAnswered = answered);
        StandIn.Engine.Step(0.1f);
        Assert.False(hadAnswered);
        Assert.True(PushNotificationHelper.GetPushNotificationsDeclined());
    }
}
