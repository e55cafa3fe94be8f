/*
 * Shared by the Synced and ReSyncing states. A local scroll, wiggle or highlight stops following
 * the partner and switches to TopLevel when no pack is open, or to PackOpen when one is. A local
 * open or close also switches state and then tells the partner.
 */
using UnityEngine;

public abstract class PackSelectState_Interruptable : PackSelectState
{
	public PackSelectState_Interruptable(SOLBEZODisplayType displayType, PackSelectTrackedValues trackedValues) : base(displayType, trackedValues) {}


	#region Local PackSelectActions override

	protected override void LocalPackSelectScrolled(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackSelectScrolled(trackedValues);
		TransitionToOutOfSync(trackedValues);
	}

	protected override void LocalPackButtonWiggled(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackButtonWiggled(trackedValues);
		TransitionToOutOfSync(trackedValues);
	}

	protected override void LocalPackButtonHighlighted(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackButtonHighlighted(trackedValues);
		TransitionToOutOfSync(trackedValues);
	}

	/// <summary>
	/// Takes the pack ID from this state and the scroll from the local action. For example, with
	/// pack 4 open and a scroll to 0.3, the next state is PackOpen(4, 0.3). With no pack open (-1),
	/// it is TopLevel(-1, 0.3).
	/// </summary>
	protected void TransitionToOutOfSync(PackSelectTrackedValues trackedValues)
	{
		if(_trackedValues.triviaPackID == -1)
		{
			OnChangeLocalPackSelectState.Invoke(new PackSelectState_TopLevel(_displayType, new PackSelectTrackedValues(-1, trackedValues.scrollValue)));
		}
		else
		{
			OnChangeLocalPackSelectState.Invoke(new PackSelectState_PackOpen(_displayType, new PackSelectTrackedValues(_trackedValues.triviaPackID, trackedValues.scrollValue)));
		}
	}

	protected override void LocalPackOpened(PackSelectTrackedValues trackedValues)
	{
		base.LocalPackOpened(trackedValues);
		// The new state keeps the current scroll but takes the pack ID from the action. The state
		// change is requested before the partner is told.
		OnChangeLocalPackSelectState.Invoke(new PackSelectState_PackOpen(_displayType, new PackSelectTrackedValues(trackedValues.triviaPackID, _trackedValues.scrollValue)));
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(PackSelectAction.PackOpened, trackedValues);
	}

	protected override void LocalPackClosed(PackSelectTrackedValues trackedValues)
	{
		// Switches to TopLevel with no pack open before the base hook sends PackClosed.
		OnChangeLocalPackSelectState.Invoke(new PackSelectState_TopLevel(_displayType, new PackSelectTrackedValues(-1, _trackedValues.scrollValue)));
		base.LocalPackClosed(trackedValues);
	}

	#endregion
}
