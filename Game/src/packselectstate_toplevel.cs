using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The state with no pack open, entered after a local close or local input. It scrolls on its own
/// to keep a highlighted pack button on screen.
/// </summary>
[Serializable]
public class PackSelectState_TopLevel : PackSelectState
{
	protected bool _scrollingToShowHighlightedPackButton = false;

	// If the highlighted button is off screen this is the horizontal scrollvalue that will get the button on screen.
	private float _lerpGoal;
	// In order to scroll over time to the lerpGoal, we need to store the normalized starting point
	// and the normalized goal point.
	private float _lerpStart;

	public PackSelectState_TopLevel(SOLBEZODisplayType displayType, PackSelectTrackedValues trackedValues) : base(displayType, trackedValues) { }


	#region General State Overrides

	public override void EnterState()
	{
		base.EnterState();
		PackSelectSyncEvents.Singleton().OnScrollMovementTypeSet.Invoke(ScrollRect.MovementType.Elastic);
	}

	public override void ExitState()
	{
		base.ExitState();
	}

	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);

		if (_scrollingToShowHighlightedPackButton)
			LerpDisplay(deltaTime);
	}

	// Scrolls over many frames to the lerpGoal from the current scroll state. 
	protected void LerpDisplay(float deltaTime)
	{
		// If we're not currently at our goal, calculate and set the value for the next frame    
		if (Mathf.Abs(_lerpGoal - _lerpStart) > GeneralConfig.Singleton().packSelectLerpToShowPackButtonThreshold)
		{
			_lerpStart = Mathf.Lerp(_lerpStart,
				_lerpGoal,
				GeneralConfig.Singleton().packSelectLerpToShowPackButtonRate * Time.deltaTime);

			// Update the UI for the next frame to display the updated horizontalNormalizedPosition
			PackSelectSyncEvents.Singleton().OnScrollValueSet.Invoke(_lerpStart);
		}

		// If we're there set it to the goal.
		else
		{
			_lerpStart = _lerpGoal;

			// Same as above.
			PackSelectSyncEvents.Singleton().OnScrollValueSet.Invoke(_lerpStart);

			// Since we're done, we're not scrolling anymore.
			_scrollingToShowHighlightedPackButton = false;
		}
	}
	#endregion

	#region Local PackSelectActions overrides

	protected override void LocalPackSelectScrolled(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackSelectScrolled(trackedValues);
		// Records the scroll, and the display that follows this state scrolls with it.
		_trackedValues.scrollValue = trackedValues.scrollValue;
		PackSelectSyncEvents.Singleton().OnScrollValueSet.Invoke(_trackedValues.scrollValue);
	}

	protected override void LocalPackOpened(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackOpened(trackedValues);
		OnChangeLocalPackSelectState.Invoke(new PackSelectState_PackOpen(_displayType, new PackSelectTrackedValues(trackedValues.triviaPackID, _trackedValues.scrollValue)));
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(PackSelectAction.PackOpened, trackedValues);
	}

	protected override void LocalPackClosed(PackSelectTrackedValues trackedValues)
	{
		// Assigning a new struct replaces the whole value, which clears the pack ID while keeping
		// the scroll.
		_trackedValues = new PackSelectTrackedValues(-1, _trackedValues.scrollValue);
		base.LocalPackClosed(trackedValues);
	}

	protected override void LocalPackButtonHighlighted(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackButtonHighlighted(trackedValues);
		//If highlighted button is off screen, start scrolling to get the button onto the screen.
		if(UIPackSelectScreen.Doubleton(_displayType).selectedPackButton != null)
		{
			DisplayDeviceMenuScrollRect scrollRect = UIPackSelectScreen.Doubleton(_displayType).gridScrollRect;
			var scrollValues = scrollRect.GetOnScreenScrollGoals(UIPackSelectScreen.Doubleton(_displayType).selectedPackButton.rectTransform.parent as RectTransform, UIPackSelectScreen.Doubleton(_displayType).packButtonAdder.freePackButtonGrid.spacing.x+GeneralConfig.Singleton().packSelectSelectScrollButtonPadding.x, 0);
			// A null horizontal goal means the button is already visible, so no scroll starts.
			if(scrollValues.horizontal != null)
			{
				_lerpGoal = (float)scrollValues.horizontal;
				// The lerp starts from the real ScrollRect position, so it continues from wherever
				// the user left it.
				_lerpStart = scrollRect.horizontalNormalizedPosition;
				_scrollingToShowHighlightedPackButton = true;
			}
		}
	}

	#endregion
}
