/*
 * Default state while following the partner. Remote scrolls set a goal that UpdateState eases
 * toward each frame, and remote open or close changes the pack ID right away and raises the UI
 * events. Local scroll, wiggle or highlight leave this state through the interruptable base.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackSelectState_Synced : PackSelectState_Interruptable
{
	#region Private Members

	protected float _goalScrollValue;

	#endregion

	/// <summary>
	/// The goal starts equal to the current scroll, so nothing moves until a remote scroll arrives.
	/// </summary>
	public PackSelectState_Synced(SOLBEZODisplayType displayType, PackSelectTrackedValues trackedValues) : base(displayType, trackedValues) { _goalScrollValue = trackedValues.scrollValue; }


	#region General state overrides

	public override void EnterState()
	{
		base.EnterState();
		PackSelectSyncEvents.Singleton().OnScrollMovementTypeSet.Invoke(ScrollRect.MovementType.Unrestricted);
	}

	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		if(_goalScrollValue != trackedValues.scrollValue)
		{
			// t = deltaTime × percentage ÷ perTime, clamped to [0, 1]. For example, 0.02 × 0.5 ÷
			// 0.1 gives 0.1, so a scroll at 0 heading for 1 moves to 0.1.
			_trackedValues.scrollValue = Mathf.Lerp(trackedValues.scrollValue, _goalScrollValue, Mathf.Clamp(deltaTime * GeneralConfig.Singleton().packSelectScrollSyncLerpPercentage/GeneralConfig.Singleton().packSelectScrollSyncPerTime, 0f, 1f));
			// Snapping within the threshold lets the exact check at the top stop further updates.
			if(Mathf.Abs(trackedValues.scrollValue - _goalScrollValue) <= GeneralConfig.Singleton().packSelectReSyncCompleteThreshold)
			{
				_trackedValues.scrollValue = _goalScrollValue;
			}
			PackSelectSyncEvents.Singleton().OnScrollValueSet.Invoke(trackedValues.scrollValue);
		}
	}

	#endregion

	#region Remote PackSelectAction Overrides

	protected override void RemotePackSelectScrolled(PackSelectTrackedValues trackedValues)
	{
		base.RemotePackSelectScrolled(trackedValues);
		_goalScrollValue = trackedValues.scrollValue;
	}

	protected override void RemotePackOpened(PackSelectTrackedValues trackedValues)
	{
		base.RemotePackOpened(trackedValues);
		// Applied at once without waiting for the popup animation, unlike ReSyncing.
		_trackedValues.triviaPackID = trackedValues.triviaPackID;
		PackSelectSyncEvents.Singleton().OnPackOpened.Invoke(_trackedValues.triviaPackID);
	}
	
	protected override void RemotePackClosed()
	{
		base.RemotePackClosed();
		_trackedValues.triviaPackID = -1;
		PackSelectSyncEvents.Singleton().OnPackClosed.Invoke();
	}

	#endregion

}
