using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// Mobile connection screen; device discovery is ignored here, and it can push the native
/// push-notification request popup as a proactive prompt.
/// </summary>
public class UIConnectionScreenMobile : UIConnectionScreen
{
	[Header("References")]
	[SerializeField] protected ConnectionPageManager _connectionPageManager;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		_connectionPageManager.Init();
	}

	/// <summary>
	/// The proactive push prompts are offered at the same moment as the pass popup, once per visit.
	/// </summary>
	protected override void AttemptToShowPassExpiredPopup()
	{
		base.AttemptToShowPassExpiredPopup();
		TryToShowPushNotificationSignup();
	}

	/// <summary>
	/// Shows at most one of two opt-in prompts per call, and only when push is off and the current
	/// game ID has expired.
	/// </summary>
	protected void TryToShowPushNotificationSignup()
	{
		int totalGamesPlayed = PlayerCohortManager.Singleton().totalGameIDCount;
		bool alreadyOptedInToPushNotifications = PushNotificationHelper.GetPushNotificationsEnabled();

		//if push isn't enabled
		if (!alreadyOptedInToPushNotifications)
		{
			//if it hasn't showed the first push notification popup yet
			if (!GlobalDataManager.Singleton().globalData.showedFirstPushNotificationOptInOnAppLaunch)
			{
				//if the number of games exceeded the number needed for the first push permissions, show the first push permissions popup
				//AND only if the current game ID has expired
				if (totalGamesPlayed >= MainController.Singleton().pushNotificationConfig.gameIdsBeforeShowFirstPromptOnAppStart && GameIDManager.Singleton().GameIDHasExpired())
				{
					// The flag and the game count are saved before the popup is pushed, so the
					// first prompt is never offered again and the second prompt counts games from
					// this point.
					GlobalDataManager.Singleton().SerializeShowedFirstPushNotificationOptInOnAppLaunch(totalGamesPlayed);

					ScreenFlowStateNativeMobilePushRequestStepOnePopup newState = new ScreenFlowStateNativeMobilePushRequestStepOnePopup(false, AnalyticsManager.NotificationOrigin.ConnectionScreen_FirstProactivePrompt);
					_screenFlowState.screenFlowStateMachine.PushState(newState);
				}
			}
			//if it has showed the first push notification popup but not the second
			else if (!GlobalDataManager.Singleton().globalData.showedSecondPushNotificationOptInOnAppLaunch)
			{
				//if they have played enough games since being shown the previous popup and are displaying the connection screen, show the second popup
				int gameIdsSinceShowingFirstPushNotificationOptInOnAppLaunch = totalGamesPlayed - GlobalDataManager.Singleton().globalData.gameIdCountWhenFirstPushNotificationOptInOnAppLaunchShown;
				// Example: if the first prompt was shown at 5 games and the threshold is 3, the
				// second prompt can appear from 8 games on.
				if (gameIdsSinceShowingFirstPushNotificationOptInOnAppLaunch >= MainController.Singleton().pushNotificationConfig.gameIdsAfterFirstBeforeShowSecondPromptOnAppStart && GameIDManager.Singleton().GameIDHasExpired())
				{
					GlobalDataManager.Singleton().SerializeShowedSecondPushNotificationOptInOnAppLaunch();
					ScreenFlowStateNativeMobilePushRequestStepOnePopup newState = new ScreenFlowStateNativeMobilePushRequestStepOnePopup(false, AnalyticsManager.NotificationOrigin.ConnectionScreen_SecondProactivePrompt);
					_screenFlowState.screenFlowStateMachine.PushState(newState);
				}
			}
		}
	}

	/// <summary>
	/// Discovered devices are deliberately not tracked on this screen.
	/// </summary>
	protected override void AddDiscoveredDevice(SOLBEZODiscoveredDevice device)
	{
		
	}
}
