/*
 * Base of a state machine for the pack-select screen. Each state keeps its display type and its
 * own copy of the tracked pack ID and scroll value, and asks to be replaced by invoking
 * OnChangeLocalPackSelectState with the next state. Partner actions come in through
 * ProcessRemotePackSelectAction and this device's input through ProcessLocalPackSelectAction. Each
 * dispatch switch routes a PackSelectAction to a protected virtual hook that subclasses override.
 * Apart from the remote wiggle hook, which logs an error, and the local close hook, which forwards
 * PackClosed to the partner, every hook here is empty.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class PackSelectState
{
	/// <summary>
	/// Picks which display's network layer this state talks to, through
	/// SOLBEZONetworkLayer.Doubleton.
	/// </summary>
	protected SOLBEZODisplayType _displayType;
	/// <summary>
	/// PackSelectTrackedValues is a struct, so the constructor stores a copy. Subclasses can change
	/// these fields without touching the caller's values.
	/// </summary>
	protected PackSelectTrackedValues _trackedValues;
	/// <summary>
	/// Listeners receive the state that should replace this one. The syncing manager subscribes its
	/// state setter here.
	/// </summary>
	public PackSelectStateChangedEvent OnChangeLocalPackSelectState = new PackSelectStateChangedEvent();
	
	public PackSelectState(SOLBEZODisplayType displayType, PackSelectTrackedValues trackedValues)
	{
		_displayType = displayType;
		_trackedValues = trackedValues;
	}

	/// <summary>
	/// Returns a copy of the struct, so changing the result does not change this state.
	/// </summary>
	public PackSelectTrackedValues trackedValues
	{
		get { return _trackedValues; }
	}

	#region General State Overrides

	//Override in child classes for proper implementation of state
	public virtual void EnterState() { }

	//Override in child classes to properly exit state
	public virtual void ExitState() { OnChangeLocalPackSelectState.RemoveAllListeners(); }

	//Override in child classes to handle state updates
	public virtual void UpdateState(float deltaTime) { }

	#endregion

	#region  Handle Remote PackSelect Action updates

	/// <summary>
	/// The values passed in are the partner's values as the caller prepared them. The syncing
	/// manager has already inverted the scroll (1 - value) before calling this. The base class does
	/// not store them.
	/// </summary>
	public void ProcessRemotePackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
	{
		switch(action)
		{
			case PackSelectAction.PackSelectScrolled:
			{
				RemotePackSelectScrolled(trackedValues);
				break;
			}
			case PackSelectAction.PackButtonWiggled:
			{
				RemotePackButtonWiggled(trackedValues);
				break;
			}
			case PackSelectAction.PackButtonHighlighted:
			{
				RemotePackButtonHighlighted(trackedValues);
				break;
			}
			case PackSelectAction.PackOpened:
			{
				RemotePackOpened(trackedValues);
				break;
			}
			case PackSelectAction.PackClosed:
			{
				RemotePackClosed();
				break;
			}
			case PackSelectAction.PackPlayButtonPressed:
			{
				RemotePackPlayButtonPressed(trackedValues);
				break;
			}
			case PackSelectAction.PurchaseStarted:
			{
				RemotePurchaseStarted(trackedValues);
				break;
			}
			case PackSelectAction.PurchaseCompleted:
			{
				RemotePurchaseCompleted(trackedValues);
				break;
			}
			case PackSelectAction.PurchaseCanceled:
			{
				RemotePurchaseCanceled(trackedValues);
				break;
			}
			default:
			{
				// This only logs for an enum value with no case; no hook runs.
				Debug.LogError("Remote PackSelectAction " + action.ToString() + " not implemented!");
				break;
			}
		}
	}

	protected virtual void RemotePackSelectScrolled(PackSelectTrackedValues trackedValues) { }
	/// <summary>
	/// A wiggle is treated as local-only, so receiving one from the partner logs an error unless an
	/// override replaces this.
	/// </summary>
	protected virtual void RemotePackButtonWiggled(PackSelectTrackedValues trackedValues)
	{
		Debug.LogError("The " + PackSelectAction.PackButtonWiggled.ToString() + "action should never be sent over the network.");
	}
	protected virtual void RemotePackButtonHighlighted(PackSelectTrackedValues trackedValues) {}
	protected virtual void RemotePackOpened(PackSelectTrackedValues trackedValues) { }
	/// <summary>
	/// No values are passed in, so overrides can only reset the pack ID, not the scroll.
	/// </summary>
	protected virtual void RemotePackClosed() { }
	protected virtual void RemotePackPlayButtonPressed(PackSelectTrackedValues trackedValues) { }
	protected virtual void RemotePurchaseStarted(PackSelectTrackedValues trackedValues) { }
	protected virtual void RemotePurchaseCompleted(PackSelectTrackedValues trackedValues) { }
	protected virtual void RemotePurchaseCanceled(PackSelectTrackedValues trackedValues) { }

	#endregion

	#region Handle Local PackSelect Action updates

	/// <summary>
	/// Dispatches an action made on this device. The syncing manager only calls this for an
	/// Input-role device.
	/// </summary>
	public void ProcessLocalPackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
	{
		switch(action)
		{
			case PackSelectAction.PackSelectScrolled:
			{
				LocalPackSelectScrolled(trackedValues);
				break;
			}
			case PackSelectAction.PackButtonWiggled:
			{
				LocalPackButtonWiggled(trackedValues);
				break;
			}
			case PackSelectAction.PackButtonHighlighted:
			{
				LocalPackButtonHighlighted(trackedValues);
				break;
			}
			case PackSelectAction.PackOpened:
			{
				LocalPackOpened(trackedValues);
				break;
			}
			case PackSelectAction.PackClosed:
			{
				LocalPackClosed(trackedValues);
				break;
			}
			case PackSelectAction.PackPlayButtonPressed:
			{
				LocalPackPlayButtonPressed(trackedValues);
				break;
			}
			case PackSelectAction.PurchaseStarted:
			{
				LocalPurchaseStarted(trackedValues);
				break;
			}
			case PackSelectAction.PurchaseCompleted:
			{
				LocalPurchaseCompleted(trackedValues);
				break;
			}
			case PackSelectAction.PurchaseCanceled:
			{
				LocalPurchaseCanceled(trackedValues);
				break;
			}
			default:
			{
				Debug.LogError("Local PackSelectAction " + action.ToString() + " not implemented!");
				break;
			}
		}
	}

	protected virtual void LocalPackSelectScrolled(PackSelectTrackedValues trackedValues) { }
	protected virtual void LocalPackButtonWiggled(PackSelectTrackedValues trackedValues) { }
	protected virtual void LocalPackButtonHighlighted(PackSelectTrackedValues trackedValues) { }
	protected virtual void LocalPackOpened(PackSelectTrackedValues trackedValues) { }
	/// <summary>
	/// Sends PackClosed with the caller's values to the partner on this display's network layer.
	/// Overrides call this after requesting their own state change.
	/// </summary>
	protected virtual void LocalPackClosed(PackSelectTrackedValues trackedValues)
	{
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(PackSelectAction.PackClosed, trackedValues);
	}
	protected virtual void LocalPackPlayButtonPressed(PackSelectTrackedValues trackedValues) { }
	protected virtual void LocalPurchaseStarted(PackSelectTrackedValues trackedValues) { }
	protected virtual void LocalPurchaseCompleted(PackSelectTrackedValues trackedValues) { }
	protected virtual void LocalPurchaseCanceled(PackSelectTrackedValues trackedValues) { }
	
	#endregion

	#region OnChangeLocalPackSelectState Event Class

	/// <summary>
	/// Event whose argument is the replacement state.
	/// </summary>
	public class PackSelectStateChangedEvent : UnityEvent<PackSelectState> { } //Notify a change in the local PackSelectState

	#endregion
}
