/*
 * Moves the local display toward the partner's last-known pack and scroll, then hands back to
 * Synced. Each UpdateState takes at most one step, in this order: wait while a popup is animating,
 * close a pack that differs from the goal, ease the scroll toward the goal, then open the goal
 * pack. The animation flags are set when a step starts and cleared by UIPackInfoPopup completion
 * handlers, which unsubscribe themselves. Partner actions that arrive meanwhile only move the
 * goal.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackSelectState_ReSyncing : PackSelectState_Interruptable
{
	#region Private Members

	/// <summary>
	/// The partner's values this state moves toward. It is a copy, so later remote actions change
	/// it field by field.
	/// </summary>
	private PackSelectTrackedValues _goalValues;
	/// <summary>
	/// While either of these flags is true, UpdateState returns without doing anything, including
	/// the completion check.
	/// </summary>
	private bool _closingPackInfoPopup = false;
	private bool _openingPackInfoPopup = false;

	#endregion

    /// <summary>
    /// Starts from a copy of the outgoing state's values and uses the remote values as the goal.
    /// </summary>
    public PackSelectState_ReSyncing(SOLBEZODisplayType displayType, PackSelectState localPackSelectState, PackSelectTrackedValues remoteTrackedValues) : base(displayType, localPackSelectState.trackedValues)
	{
		_goalValues = remoteTrackedValues;
	}

	#region General State Overrides

	public override void EnterState()
	{
		base.EnterState();
		PackSelectSyncEvents.Singleton().OnScrollMovementTypeSet.Invoke(ScrollRect.MovementType.Unrestricted);
	}

	public override void ExitState()
	{
		// Unsubscribes in case the state exits while an animation is still pending. Removing a
		// handler that is not subscribed has no effect on a C# event.
		UIPackInfoPopup.OnPackOpenComplete -= HandlePackOpenComplete;
		UIPackInfoPopup.OnPackCloseComplete -= HandlePackClosedComplete;
		base.ExitState();
	}

	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);

		//Sync-up process:
		//Sync-up either complete, transition back to default 'Synced' state.
		if(_goalValues == _trackedValues && !AnimatingPackInfoPopup())
		{
			// This equality check compares the scroll as an exact float, which is reachable
			// because ScrollToPackGoal snaps onto the goal within the threshold.
			OnChangeLocalPackSelectState.Invoke(new PackSelectState_Synced(_displayType, _trackedValues));
			// When no pack is open, tells the partner so, at the synced position, once the views
			// match.
			if(_trackedValues.triviaPackID == -1)
			{
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(PackSelectAction.PackClosed, new PackSelectTrackedValues(-1, _trackedValues.scrollValue));
			}
			return;
		}
		//PackInfoPopup currently closing or opening, we're waiting.
		if(AnimatingPackInfoPopup())
		{
			return;
		}
		// When the goal has no pack open, any local pack is closed first, and scrolling starts
		// only after that animation ends.
		if(_goalValues.triviaPackID == -1)
		{
			if(_goalValues.triviaPackID == _trackedValues.triviaPackID)
			{
				ScrollToPackGoal(deltaTime);
			}
			else //Local displaying an open pack.
			{
				ClosePack();
			}
		}
		else
		{
			//Updating tracked values and triggering animation
			if(_trackedValues.triviaPackID != -1 && _goalValues.triviaPackID != _trackedValues.triviaPackID)
			{
				// Another pack is open locally, so it closes first. For example, with local 3 and
				// goal 5 the steps are: close 3, wait, scroll, open 5.
				ClosePack();
			}
			else if(_goalValues.scrollValue != _trackedValues.scrollValue)
			{
				ScrollToPackGoal(deltaTime);
			}
			else //Scrolled properly and pop open remote pack.
			{
				// The pack ID is set before the animation, so the top check can pass once the
				// popup finishes opening.
				_trackedValues.triviaPackID = _goalValues.triviaPackID;
				_openingPackInfoPopup = true;
				UIPackInfoPopup.OnPackOpenComplete += HandlePackOpenComplete;
				PackSelectSyncEvents.Singleton().OnPackOpened.Invoke(_trackedValues.triviaPackID);
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(PackSelectAction.PackOpened, _trackedValues);
			}
		}
	}

	#region Helper Update Functions

	protected bool AnimatingPackInfoPopup()
	{
		return _openingPackInfoPopup || _closingPackInfoPopup;
	}

	protected void HandlePackOpenComplete()
	{
		_openingPackInfoPopup = false;
		UIPackInfoPopup.OnPackOpenComplete -= HandlePackOpenComplete;
	}

	protected void HandlePackClosedComplete()
	{
		_closingPackInfoPopup = false;
		UIPackInfoPopup.OnPackCloseComplete -= HandlePackClosedComplete;
	}

	/// <summary>
	/// Clears the local pack and waits on the close animation. It also tells the partner, using the
	/// current scroll.
	/// </summary>
	protected void ClosePack()
	{
		_trackedValues.triviaPackID = -1;
		_closingPackInfoPopup = true;
		UIPackInfoPopup.OnPackCloseComplete += HandlePackClosedComplete;
		// Close the pack with animations
		PackSelectSyncEvents.Singleton().OnPackClosed.Invoke();
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(PackSelectAction.PackClosed, new PackSelectTrackedValues(-1, _trackedValues.scrollValue));
	}

	protected void ScrollToPackGoal(float deltaTime)
	{
		// Mathf.Lerp clamps t to [0, 1]. With a rate of 5 and deltaTime 0.02, t is 0.1, so a
		// scroll of 0.2 heading for 0.8 moves to 0.26. Within the threshold, the next line snaps
		// it to the goal.
		_trackedValues.scrollValue = Mathf.Lerp(_trackedValues.scrollValue, _goalValues.scrollValue, GeneralConfig.Singleton().packSelectReSyncLerpRate * deltaTime);
		if(Mathf.Abs(_trackedValues.scrollValue - _goalValues.scrollValue) <= GeneralConfig.Singleton().packSelectReSyncCompleteThreshold)
		{
			_trackedValues.scrollValue = _goalValues.scrollValue;
		}
		PackSelectSyncEvents.Singleton().OnScrollValueSet.Invoke(_trackedValues.scrollValue);
	}

	#endregion

	#endregion
	

	#region Remote PackSelectAction Overrides

	protected override void RemotePackSelectScrolled(PackSelectTrackedValues trackedValues)
	{
		base.RemotePackSelectScrolled(trackedValues);
		// Only the goal scroll changes; the goal pack ID stays as it was.
		_goalValues.scrollValue = trackedValues.scrollValue;
	}

	protected override void RemotePackButtonWiggled(PackSelectTrackedValues trackedValues)
	{
		base.RemotePackButtonWiggled(trackedValues);
		// Logs a second error after the one from the base hook.
		Debug.LogError("Pack Button Highlighted Should Not Happen Over Network from Typer to Guesser");
	}

	protected override void RemotePackOpened(PackSelectTrackedValues trackedValues)
	{
		base.RemotePackOpened(trackedValues);
		_goalValues.triviaPackID = trackedValues.triviaPackID;
	}
	
	protected override void RemotePackClosed()
	{
		base.RemotePackClosed();
		// The next UpdateState will close a locally open pack to match.
		_goalValues.triviaPackID = -1;
	}

	#endregion
}
