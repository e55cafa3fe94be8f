public static class InteractivityHelper
{
	public static bool ElementShouldBeInteractable(UnityEngine.Transform element)
	{
		bool shouldBeInteractable = true;

		// Interaction is turned off only when the primary is the guesser (display role) while the
		// network layer is active, except for the pause button or while a guesser-interactable popup
		// is showing.
		if (ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary) != null) {
			if (ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Display) {
				//when the primary is remote and connected to display, elements should not be interactable
				if (SOLBEZO.IsNetworkLayerActive()) {
					PauseMenuOpenButton btn = element.GetComponent<PauseMenuOpenButton>();
					if (btn == null) {
						if (!ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).IsOnGuesserInteractablePopup()) {
							shouldBeInteractable = false;
						}
					}
				}
			}
		}

		return shouldBeInteractable;
	}
}
