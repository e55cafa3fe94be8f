/*
 * Tracks the devices found while matchmaking and turns a chosen one into a connection attempt.
 * Each ActiveUpdate first drops options that timed out, then adds newly available options outside
 * the unsupported product categories. It then marks tracked options stable or wavering depending
 * on whether the latest poll still returns them, and ticks every option. Options report their own
 * timeout through OnMatchmakingTimeout, which queues them for removal on the next update.
 * ConnectTo configures the manager's connecting state and switches to it, and while the manager is
 * reconnecting, types that auto-reconnect periodically retry the previously selected device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public abstract class SOLBEZOStateMatchmaking : SOLBEZOState
{
	protected bool _isMatchmaking;
	/// <summary>
	/// Counts up between reconnect attempts and is reset to zero after each one.
	/// </summary>
	protected float _reconnectingAttemptTimer;
	/// <summary>
	/// Set once a reconnect ConnectTo has been issued and blocks further attempts until the next
	/// Enter.
	/// </summary>
	protected bool _hasReconnected;
	
	/// <summary>
	/// Cached once at instantiation and read for every newly found option.
	/// </summary>
	protected List<SOLBEZOProductCategory> _cachedUnsupportedProductCategories;
	
	protected abstract bool ConnectionTypeTriesToAutoReconnect();
    protected abstract List<SOLBEZODiscoveredDeviceOption> GetAvailableDeviceOptions();   
	
    protected List<SOLBEZODiscoveredDeviceOption> _discoveredDeviceOptions = new List<SOLBEZODiscoveredDeviceOption>();
	/// <summary>
	/// Filled by SetDevicePendingRemoval while options update, and drained at the start of the next
	/// HandleDeviceOptionsChanged, so _discoveredDeviceOptions is never changed while
	/// UpdateDiscoveredDeviceOptions iterates it.
	/// </summary>
	protected List<SOLBEZODiscoveredDeviceOption> _deviceOptionsPendingRemoval = new List<SOLBEZODiscoveredDeviceOption>();
	public ReadOnlyCollection<SOLBEZODiscoveredDeviceOption> discoveredDeviceOptions
	{ get { return _discoveredDeviceOptions.AsReadOnly(); } }
	
	public Action<List<SOLBEZODiscoveredDeviceOption>> OnDeviceOptionsAdded = delegate { };
	public Action<SOLBEZODiscoveredDeviceOption, bool> OnConnectionRequested = delegate { };
    
    
    public static SOLBEZOStateMatchmaking InstantiateState(SOLBEZOManager manager)
    {
    	SOLBEZOStateMatchmaking newState;
    	switch (manager.connectionType)
	    {
		    case SOLBEZOConnectionType.Airplay:
		    	newState = new SOLBEZOStateMatchmaking_Airplay();
		        break;
			case SOLBEZOConnectionType.Cast:
		    	newState = new SOLBEZOStateMatchmaking_Cast();
		        break;
		    case SOLBEZOConnectionType.MultiPeer:
		        newState = new SOLBEZOStateMatchmaking_MultiPeer();
		        break;
		    case SOLBEZOConnectionType.PUN:
				// PUN has no matchmaking state and returns null without logging the
				// unsupported-type error.
				newState = null;
		        break;
			default:
				newState = null;
				LogUnsupportedInstantiationTypeError(manager.connectionType);
				break;
	    }
    	
    	if (newState != null)
    	{
    		newState._manager = manager;
    		// Needed before the first update, since GetNewlyDiscoveredDeviceOptions reads the
    		// cached list.
    		newState.CacheUnsupportedProductCategories();
    	}
    	
    	return newState;
    }
    
    
    protected void CacheUnsupportedProductCategories()
    {
		_cachedUnsupportedProductCategories = SOLBEZOConfig.Singleton().GetProductCategoryData(SOLBEZO.GetProductCategory()).unsupportedProductCategories;
    }
    
    
    public override void Enter()
    {
    	base.Enter();
    	
		_isMatchmaking = true;
    	
		_reconnectingAttemptTimer = 0f;
		_hasReconnected = false;
    }
    
    
    public override void Exit()
    {
    	_isMatchmaking = false;
    	
    	// Subscriptions are removed first so that firing the timeouts below does not add the
    	// options to the pending list again while it is being iterated.
    	for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
    	{
    		_discoveredDeviceOptions[i].OnMatchmakingTimeout -= SetDevicePendingRemoval;
    	}
    	
    	for (int i = 0; i < _deviceOptionsPendingRemoval.Count; i++)
    	{
    		_deviceOptionsPendingRemoval[i].OnMatchmakingTimeout -= SetDevicePendingRemoval;
    	}
    	
    	_deviceOptionsPendingRemoval.Clear();
    	
    	_deviceOptionsPendingRemoval.AddRange(_discoveredDeviceOptions);
    	
    	// Each tracked option's timeout event is fired directly so its remaining listeners see it
    	// drop, then all tracked options are removed and the pending list is left empty.
    	for (int i = 0; i < _deviceOptionsPendingRemoval.Count; i++)
    	{
    		_deviceOptionsPendingRemoval[i].OnMatchmakingTimeout(_deviceOptionsPendingRemoval[i]);
    	}
    	
    	RemoveDiscoveredDevices(_deviceOptionsPendingRemoval);
    }
    
    
    public override bool ConnectTo(SOLBEZODiscoveredDeviceOption deviceOption, bool beServer, bool remoteConnectionRequest)
    {
		// A false _isMatchmaking means the state was already left, so the request is refused and
		// false is returned.
		if (_isMatchmaking)
		{
			OnConnectionRequested(deviceOption, remoteConnectionRequest);
			
			// Configured before the state change so the connecting state's Enter finds the device
			// option and flags already set.
			_manager.connectingState.ConfigureConnection(deviceOption, beServer, remoteConnectionRequest);
			
			OnChangeState.Invoke(_manager.connectingState);
			
			return true;
		}
		else
		{
			if (remoteConnectionRequest)
			{
				UnityEngine.Debug.LogError("Matchmaker received connection request from other device while already connecting. These types of conflicts should flow through lower level classes only.");
			}
			else
			{
				UnityEngine.Debug.LogError("Received manual connection request from user button press. Should not be hearing this event if we are already connecting to something.");
			}
			
			return false;
		}
    }
	
	
	public override bool StopMatchmaking()
	{
		ClearSharedManagerVariables();
		DoStopMatchmakingInternal();
		// Queuing the active state means that once deactivation reaches inactive, its Enter moves
		// on to activating instead of staying idle.
		OnSetQueuedState.Invoke(_manager.activeState);
		OnChangeState.Invoke(_manager.deactivatingState);
		return true;
	}
	
	
    protected override void FailOut()
    {
    	// Matchmaking is queued again so it restarts after deactivation completes.
    	OnSetQueuedState.Invoke(_manager.matchmakingState);
    	OnChangeState.Invoke(_manager.deactivatingState);
    }
    
    
    public override void ActiveUpdate(float deltaTime)
    {
        base.ActiveUpdate (deltaTime);
        
        UpdateMatchmakingInternal(deltaTime);
        UpdateDiscoveredDeviceOptions(deltaTime);
		
		// This is "Reconnecting" state, not whether the connection sequence is complete or not, hence checking manager
        if (_manager.reconnecting && ConnectionTypeTriesToAutoReconnect())
        {
			_reconnectingAttemptTimer += deltaTime;
			
			// Example: with a polling time of 2 and a deltaTime of 0.5, the timer first exceeds 2
			// on the fifth update. AttemptReconnect resets it, so attempts repeat at that interval
			// until one succeeds in issuing ConnectTo.
			if (!_hasReconnected && _reconnectingAttemptTimer > SOLBEZOConfig.Singleton().autoReconnectPollingTime)
			{
				AttemptReconnect();
			}
		}
    }
    
    
	protected virtual void UpdateMatchmakingInternal(float deltaTime)
	{
		HandleDeviceOptionsChanged();
	}

	protected void UpdateDiscoveredDeviceOptions(float deltaTime)
	{
		for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
		{
			_discoveredDeviceOptions[i].Update(deltaTime);
		}
	}
	
	
	
	protected void HandleDeviceOptionsChanged()
    {
    	// Removals run first, so an option that timed out but is still returned by
    	// GetAvailableDeviceOptions is added back below as new, stable and subscribed again.
    	RemoveDiscoveredDevices(_deviceOptionsPendingRemoval);
    	
    	// Fetched once and passed by ref so both steps below use the same poll.
    	List<SOLBEZODiscoveredDeviceOption> allDeviceOptions = GetAvailableDeviceOptions();
    	
    	AddDiscoveredDeviceOptions(GetNewlyDiscoveredDeviceOptions(ref allDeviceOptions));
    	
    	EvaluateDeviceStates(ref allDeviceOptions);
    }
    

    protected List<SOLBEZODiscoveredDeviceOption> GetNewlyDiscoveredDeviceOptions(ref List<SOLBEZODiscoveredDeviceOption> allDeviceOptions)
    {
		List<SOLBEZODiscoveredDeviceOption> newlyDiscoveredDeviceOptions = new List<SOLBEZODiscoveredDeviceOption>();
		
		// A null list is replaced by a fresh poll, and the ref writes it back for the caller to
		// reuse.
		if (allDeviceOptions == null)
		{
			allDeviceOptions = GetAvailableDeviceOptions();
		}
		
		for (int i = 0; i < allDeviceOptions.Count; i++)
		{
			if (!_discoveredDeviceOptions.Contains(allDeviceOptions[i]))
			{
				// Skip and don't report to Connections List if found in product categories list
				SOLBEZOProductCategory currentDevicesProductCategory = SOLBEZOConfig.Singleton().GetProductTypeInfo(allDeviceOptions[i].productType).productCategory;
				
				// Options in an unsupported category never enter the tracked list, so they are
				// looked up again on every update.
				if (!_cachedUnsupportedProductCategories.Contains(currentDevicesProductCategory))
				{
					newlyDiscoveredDeviceOptions.Add(allDeviceOptions[i]);
				}
			}
		}
		
		return newlyDiscoveredDeviceOptions;
    }
    
    
    protected void EvaluateDeviceStates(ref List<SOLBEZODiscoveredDeviceOption> availableDeviceOptions)
    {
    	// Only tracked options are considered. Example: tracked {A, B, C} and available {A, C}
    	// give devicesNotFound {B} and devicesToChange {A, C}. A wavering A or C becomes stable, a
    	// stable B becomes wavering, and options in any other state are left alone.
    	if (availableDeviceOptions == null)
		{
			availableDeviceOptions = GetAvailableDeviceOptions();
		}
		
    	List<SOLBEZODiscoveredDeviceOption> devicesNotFound = new List<SOLBEZODiscoveredDeviceOption>();
    	List<SOLBEZODiscoveredDeviceOption> devicesToChange = new List<SOLBEZODiscoveredDeviceOption>();
    	
    	devicesNotFound.AddRange(_discoveredDeviceOptions);
    	devicesToChange.AddRange(_discoveredDeviceOptions);
		
    	for (int i = 0; i < availableDeviceOptions.Count; i++)
    	{
    		if (devicesNotFound.Contains(availableDeviceOptions[i]))
    		{
    			devicesNotFound.Remove(availableDeviceOptions[i]);
    		}
    	}
    	
    	for (int i = 0; i < devicesNotFound.Count; i++)
    	{
    		if (devicesToChange.Contains(devicesNotFound[i]))
    		{
    			devicesToChange.Remove(devicesNotFound[i]);
    		}
    	}
    	
    	for (int i = 0; i < devicesToChange.Count; i++)
    	{
    		if (devicesToChange[i].GetState() is SOLBEZODiscoveredDeviceOptionStateWavering)
    		{
    			devicesToChange[i].SetState(new SOLBEZODiscoveredDeviceOptionStateStable());
    			// Each new state object is pointed back at its option after SetState.
    			devicesToChange[i].GetState().stateMachine = devicesToChange[i];
    		}
    	}
    	
    	for (int i = 0; i < devicesNotFound.Count; i++)
    	{
    		if (devicesNotFound[i].GetState() is SOLBEZODiscoveredDeviceOptionStateStable)
    		{
    			devicesNotFound[i].SetState(new SOLBEZODiscoveredDeviceOptionStateWavering());
    			devicesNotFound[i].GetState().stateMachine = devicesNotFound[i];
    		}
    	}
    }
    
    
	protected virtual void SetDevicePendingRemoval(SOLBEZODiscoveredDeviceOption deviceOption)
	{
		// Subscribed to each tracked option's OnMatchmakingTimeout; removal waits until the next
		// HandleDeviceOptionsChanged.
		_deviceOptionsPendingRemoval.Add(deviceOption);
	}
    
    
    protected void AddDiscoveredDeviceOptions(List<SOLBEZODiscoveredDeviceOption> newlyDiscoveredDeviceOptions)
    {
    	if (newlyDiscoveredDeviceOptions.Count > 0)
    	{
    		for (int i = 0; i < newlyDiscoveredDeviceOptions.Count; i++)
    		{
				_discoveredDeviceOptions.Add(newlyDiscoveredDeviceOptions[i]);
				// Every newly tracked option starts stable and is subscribed for its timeout, and
				// listeners get the whole batch in one OnDeviceOptionsAdded call.
				newlyDiscoveredDeviceOptions[i].SetState(new SOLBEZODiscoveredDeviceOptionStateStable());
				newlyDiscoveredDeviceOptions[i].OnMatchmakingTimeout += SetDevicePendingRemoval;
    		}
			
    		OnDeviceOptionsAdded(newlyDiscoveredDeviceOptions);
    	}
    }
    
    
	/// <summary>
	/// Clears the list it is given, and callers pass _deviceOptionsPendingRemoval, so the pending
	/// queue is emptied once processed.
	/// </summary>
	protected void RemoveDiscoveredDevices(List<SOLBEZODiscoveredDeviceOption> deviceOptionsToBeRemoved)
    {
    	if (deviceOptionsToBeRemoved.Count > 0)
    	{
    		for (int i = 0; i < deviceOptionsToBeRemoved.Count; i++)
    		{
				_discoveredDeviceOptions.Remove(deviceOptionsToBeRemoved[i]);
				deviceOptionsToBeRemoved[i].OnMatchmakingTimeout -= SetDevicePendingRemoval;
    		}
			
			// We don't fire an event here saying that devices were removed because we don't need to inform anyone immediately. This device is removing due to it having timed out, and from this moment forward everything devices checks to see if they can connect to the device that timed out will not allow a connection attempt.
			deviceOptionsToBeRemoved.Clear();
    	}
    }
    
    
    protected void AttemptReconnect()
    {
    	// Only non-wavering options are considered, and _manager.selectedDeviceOption must be set;
    	// the match must have the selected deviceID and be broadcasting AutoReconnectDiscovery. It
    	// connects as server and as a local request, and the timer resets whether or not a match
    	// was found.
    	List<SOLBEZODiscoveredDeviceOption> nonWaverDeviceOptions = GetNonWaveringDeviceOptions();
    	
    	for (int i = 0; i < nonWaverDeviceOptions.Count; i++)
    	{
    		if (nonWaverDeviceOptions[i].deviceID == _manager.selectedDeviceOption.deviceID)
    		{
    			if (nonWaverDeviceOptions[i].broadcastCommand == SOLBEZOWifiBroadcastCmd.AutoReconnectDiscovery)
    			{
	    			_hasReconnected = true;
	    			SOLBEZO.ConnectTo(nonWaverDeviceOptions[i], true, false);
	    			break;
    			}
    		}
    	}
		
		_reconnectingAttemptTimer = 0f;
    }
    
    
	protected List<SOLBEZODiscoveredDeviceOption> GetNonWaveringDeviceOptions()
	{
		List<SOLBEZODiscoveredDeviceOption> nonWaverDevices = new List<SOLBEZODiscoveredDeviceOption>();
		
		for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
		{
			if (_discoveredDeviceOptions[i].GetState().GetType() != typeof(SOLBEZODiscoveredDeviceOptionStateWavering))
			{
				nonWaverDevices.Add(_discoveredDeviceOptions[i]);
			}
		}
		
		return nonWaverDevices;
	}
	
	
    
    public void LogDeviceOptions()
    {
    	for (int i = 0; i < _discoveredDeviceOptions.Count; i++)
    	{
    		// Debug aid that lists each tracked option's index and display name.
    		UnityEngine.Debug.Log(GetType() + " Device Option [" + i + "]: " + _discoveredDeviceOptions[i].deviceDisplayName);
    	}
    }
}
