/*
 * State while a pack is open locally. Entering it sets Elastic scrolling, leaving it raises the
 * popup-button deselect event, and a local close switches to TopLevel at the current scroll before
 * PackClosed is sent. Other local actions hit the empty base hooks, so they keep this state.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PackSelectState_PackOpen : PackSelectState
{
	public PackSelectState_PackOpen(SOLBEZODisplayType displayType, PackSelectTrackedValues trackedValues) : base(displayType, trackedValues) {}

	public override void EnterState()
	{
		base.EnterState();
		PackSelectSyncEvents.Singleton().OnScrollMovementTypeSet.Invoke(ScrollRect.MovementType.Elastic);
	}

	public override void ExitState()
	{
		base.ExitState();
		// Runs after base.ExitState has already removed the change listeners.
		PackSelectSyncEvents.Singleton().OnDeselectPackInfoPopupButton.Invoke();
	}

	protected override void LocalPackClosed(PackSelectTrackedValues trackedValues)
	{
		OnChangeLocalPackSelectState.Invoke(new PackSelectState_TopLevel(_displayType, new PackSelectTrackedValues(-1, _trackedValues.scrollValue)));
		base.LocalPackClosed(trackedValues);
	}
}
