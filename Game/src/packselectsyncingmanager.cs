using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One per display, Primary or Secondary. Only a Typer holds and runs states; a Guesser forwards
/// its actions and shows notifications.
/// </summary>
[System.Serializable]
public class PackSelectSyncingManager
{
	protected SOLBEZODisplayType _displayType;
	protected SOLBEZODeviceRole _deviceRole;
	protected PackSelectTrackedValues _remoteTrackedValues;
	protected PackSelectState _localPackSelectState;
	protected float _timeSinceOutOfSyncActionTaken;
	protected static PackSelectSyncingManager _doubletonPrimary;
	protected static PackSelectSyncingManager _doubletonSecondary;

	#region Accessor Methods

	public SOLBEZODisplayType displayType { get { return _displayType; } }
	public SOLBEZODeviceRole deviceRole { get { return _deviceRole; } }
	public float timeSinceActionTaken { get { return _timeSinceOutOfSyncActionTaken; } }
	

	#endregion

	#region Initialization / Update Methods

	// Initialize the PackSelectSyncingManager. Should be called by UIPackSelectScreen.
	public void Initialize(SOLBEZODisplayType displayType, SOLBEZODeviceRole deviceRole, float scrollValue)
	{
		_displayType = displayType;
		_deviceRole = deviceRole;
		_remoteTrackedValues = new PackSelectTrackedValues(-1, scrollValue);
		// For a Guesser this does nothing, so _localPackSelectState stays null.
		HandleSetLocalPackSelectState(new PackSelectState_Synced(_displayType, new PackSelectTrackedValues(-1, scrollValue)));

		if (_displayType == SOLBEZODisplayType.Primary)
			_doubletonPrimary = this;
		else
			_doubletonSecondary = this;
	}

	public void Deinitialize()
	{
		if(_doubletonPrimary == this)
		{
			_doubletonPrimary = null;
		}
		if(_doubletonSecondary == this)
		{
			_doubletonSecondary = null;
		}
	}

	// Pass the update () call on to the PackSelectState.
	public void Update(float deltaTime)
	{
		if (_localPackSelectState != null)
		{
			_localPackSelectState.UpdateState(deltaTime);
		}

		// Track timing since an action request was sent outside of being synced.
		// If too much time has passed we force ourselves into a reSync state.
		if (_deviceRole == SOLBEZODeviceRole.Input &&
		!(_localPackSelectState.GetType() == typeof(PackSelectState_ReSyncing) ||
		_localPackSelectState.GetType() == typeof(PackSelectState_Synced)))
		{
			_timeSinceOutOfSyncActionTaken += deltaTime;
			if (_timeSinceOutOfSyncActionTaken >= GeneralConfig.Singleton().packSelectReSyncTime)
				HandleSetLocalPackSelectState(new PackSelectState_ReSyncing(_displayType, GetLocalPackSelectState(), _remoteTrackedValues));
		}
	}


	#endregion

	#region Sync-Related Methods

	// Send the action to the local state.
	// Typers process the local action.
	// Guessers send the action to their typer.
	public void ProcessLocalPackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
	{
		if(_deviceRole == SOLBEZODeviceRole.Input)
		{
			// Local input restarts the countdown to the forced resync.
			_timeSinceOutOfSyncActionTaken = 0f;
			_localPackSelectState.ProcessLocalPackSelectAction(action, trackedValues);
		}
		else if (SOLBEZONetworkLayer.Doubleton(_displayType) != null)
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendPackSelectAction(action, trackedValues);
		}
	}

	// Send the action to the remote state.
	// Typers should always send to remote.
	// Guessers should only apply remote states in iOS type games.
	public void ProcessRemotePackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
	{
		if(_deviceRole == SOLBEZODeviceRole.Input)
		{
			// Invert the scroll value.
			_remoteTrackedValues = new PackSelectTrackedValues(trackedValues.triviaPackID, 1 - trackedValues.scrollValue);
			_localPackSelectState.ProcessRemotePackSelectAction(action, _remoteTrackedValues);
		}

		// Actions such as start & complete purchases, start pack download, and complete pack download need to be pushed to the guesser
		if(action == PackSelectAction.PackOpened)
		{
			PackSelectSyncEvents.Singleton().OnShowPackNotification.Invoke(trackedValues.triviaPackID);
		}
		else if (action == PackSelectAction.PackClosed)
		{
			PackSelectSyncEvents.Singleton().OnHidePackNotification.Invoke();
		}
	}

	public PackSelectState GetLocalPackSelectState()
	{
		return _localPackSelectState;
	}

	protected void HandleSetLocalPackSelectState(PackSelectState state)
	{
		if(_deviceRole == SOLBEZODeviceRole.Input)
		{
			if (_localPackSelectState != null)
				_localPackSelectState.ExitState();
			_localPackSelectState = state;
			// Each state takes this manager as its listener. ExitState removes all listeners, so a
			// state that has been left cannot swap states again.
			_localPackSelectState.OnChangeLocalPackSelectState.AddListener(HandleSetLocalPackSelectState);
			_localPackSelectState.EnterState();
		}
	}

	#endregion

	#region Static Methods

	/// <summary>
	/// True only when this display has a manager and either the pack screen or the pack info popup
	/// is showing.
	/// </summary>
	public static bool Active(SOLBEZODisplayType displayType)
	{
		return Doubleton(displayType) != null 
			&& ((UIPackSelectScreen.Doubleton(displayType) != null && UIPackSelectScreen.Doubleton(displayType).screenActive)
			|| (UIPackInfoPopup.Doubleton(displayType) != null && UIPackInfoPopup.Doubleton(displayType).screenActive));
	}

	public static PackSelectSyncingManager Doubleton(SOLBEZODisplayType myDisplayType)
	{
		return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
	}

	#endregion
}
