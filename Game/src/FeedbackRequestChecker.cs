/// <summary>
/// Decides whether to show the feedback request popup. In casual mode it needs the input-role
/// device and enough rounds completed this session. In competitive mode it needs nothing more. Both
/// modes also require heartBadgeWasEnabled to be false.
/// </summary>
public static class FeedbackRequestChecker
{
	public static bool NeedsFeedbackRequestPopup(SOLBEZODisplayType displayType) {
		bool shouldPopup = false;

		if (ModeManager.Singleton().IsCasualMode()) {
			if (ScreenFlowStateMachine.Doubleton(displayType).deviceRole == SOLBEZODeviceRole.Input) {
				if (GlobalDataManager.Singleton().roundsCompletedThisSession >= MainController.Singleton().customerSupportConfig.gameRoundsBeforeShowingFeedbackRequestPopup) {
					if (FeedbackRequestPopupStillAvailable()) {
						shouldPopup = true;
					}
				}
			}
		}

		return shouldPopup;
	}

	public static bool NeedsFeedbackRequestPopupCompetitiveMode() {
		bool yes = false;

		if (ModeManager.Singleton().IsCompetitiveMode()) {
			if (FeedbackRequestPopupStillAvailable()) {
				yes = true;
			}
		}

		return yes;
	}

	private static bool FeedbackRequestPopupStillAvailable() {
		return (!GlobalDataManager.Singleton().globalData.heartBadgeWasEnabled);
	}
}
