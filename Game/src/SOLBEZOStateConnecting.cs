/*
 * Runs one connection attempt to the selected device and hands off to reconstruction once a
 * network layer exists. ConfigureConnection must run before Enter: it stores the device option on
 * the manager and the server and respond flags that Enter uses to choose Connect or Respond.
 * Subclasses report back through ConnectionSucceeded or ConnectionFailed. On success the state
 * proceeds at once if a network layer is active, or else waits on OnNetworkLayerSpawned while a
 * disconnection detector watches for an early drop. ActiveUpdate times the attempt against a
 * per-type timeout cached at instantiation, and every failure ends in the deactivating state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SOLBEZOStateConnecting : SOLBEZOState
{
	protected bool _beServer;
	/// <summary>
	/// Also read by ProceedToReconstruction, which records the inverse as whether this device
	/// initiated the connection.
	/// </summary>
	protected bool _remoteConnectionRequest;
	/// <summary>
	/// Gates the timeout in ActiveUpdate; set by Connect and Respond, cleared on success, on
	/// failure and in Exit.
	/// </summary>
	protected bool _connectionInProgress;
	protected float _timeoutTimer;
	/// <summary>
	/// Compared against the sum of deltaTime values; zero means it was never set and makes
	/// ActiveUpdate log an error every frame, while a negative value turns the timeout off.
	/// </summary>
	protected float _timeoutLength;
	protected SOLBEZODisconnectionDetector _disconnectionDetector;
	
	
	public Action<SOLBEZODiscoveredDeviceOption, SOLBEZONetworkError> OnConnectionFailed = delegate { };
    
    
    
    protected abstract void CacheTimeoutLengthFromConfigFile();
	
	protected abstract List<SOLBEZONetworkLayer> SpawnNetworkLayers();
	
	
	public static SOLBEZOStateConnecting InstantiateState(SOLBEZOManager manager)
    {
    	SOLBEZOStateConnecting newState;
    	switch (manager.connectionType)
	    {
		    case SOLBEZOConnectionType.Airplay:
		    	newState = new SOLBEZOStateConnecting_Airplay();
		        break;
			case SOLBEZOConnectionType.Cast:
		    	newState = new SOLBEZOStateConnecting_Cast();
		        break;
		    case SOLBEZOConnectionType.MultiPeer:
		        newState = new SOLBEZOStateConnecting_MultiPeer();
		        break;
		    case SOLBEZOConnectionType.PUN:
				newState = new SOLBEZOStateConnecting_PUN();
		        break;
			default:
				newState = null;
				LogUnsupportedInstantiationTypeError(manager.connectionType);
				break;
	    }
    	
    	if (newState != null)
    	{
    		newState._manager = manager;
			// The timeout is read once here, so each subclass must set _timeoutLength in this
			// override.
			newState.CacheTimeoutLengthFromConfigFile();
    	}
    	
    	return newState;
    }
    
    
    public void ConfigureConnection (SOLBEZODiscoveredDeviceOption deviceOption, bool beServer, bool remoteConnectionRequest)
    {
    	OnSetSelectedDeviceOption.Invoke(deviceOption);
    	_beServer = beServer;
    	_remoteConnectionRequest = remoteConnectionRequest;
    }
    

    public override void Enter()
    {
    	base.Enter();
    	
    	// The timer restarts on every entry so a repeated attempt gets a full timeout window.
    	_timeoutTimer = 0;
        
        if (_manager.selectedDeviceOption != null)
        {
        	if (!_remoteConnectionRequest)
        	{
	        	Connect(_beServer);
        	}
        	else
        	{
	        	Respond(_beServer);
        	}
        }
        else
        {
        	UnityEngine.Debug.LogError("No Device Option to connect to set.");
        }
    }
    
    
    public override void Exit()
    {
		_connectionInProgress = false;
		
		if (_disconnectionDetector != null)
		{
			_disconnectionDetector.OnDisconnected -= HandleDisconnected;
		}
		SOLBEZONetworkLayer.OnNetworkLayerSpawned -= HandleNetworkLayerSpawned;
		
		base.Exit();
    }
    
    
    protected virtual void Connect(bool beServer)
    {
    	_connectionInProgress = true;
    }

    
    protected virtual void Respond (bool beServer)
    {
    	_connectionInProgress = true;
    }

    
    protected virtual void ConnectionSucceeded()
    {
    	_connectionInProgress = false;
    	
		SpawnNetworkLayers();
		
		// If a layer is already active, the primary layer goes straight to
		// HandleNetworkLayerSpawned. Otherwise the state subscribes and waits, and the detector
		// turns a drop before the layer appears into a failure instead of an endless wait.
		if (SOLBEZO.IsNetworkLayerActive())
		{
			HandleNetworkLayerSpawned(SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary));
		}
		else
		{
			_disconnectionDetector = new SOLBEZODisconnectionDetector(_manager.selectedDeviceOption.connectionType);
			_disconnectionDetector.OnDisconnected += HandleDisconnected;
			
			SOLBEZONetworkLayer.OnNetworkLayerSpawned += HandleNetworkLayerSpawned;
    	}
    }
    
    
    /// <summary>
    /// Both waits are unsubscribed before proceeding, so a late spawn or disconnect cannot run
    /// after the state has changed; the same handler serves the direct call from
    /// ConnectionSucceeded, where the detector may be null.
    /// </summary>
    protected void HandleNetworkLayerSpawned (SOLBEZONetworkLayer networkLayer)
    {
		if (_disconnectionDetector != null)
		{
			_disconnectionDetector.OnDisconnected -= HandleDisconnected;
		}
		
		SOLBEZONetworkLayer.OnNetworkLayerSpawned -= HandleNetworkLayerSpawned;
		
		ProceedToReconstruction();
    }
    
    
    protected void ProceedToReconstruction()
    {
    	SOLBEZO.SetNeededConnectionTypes(_manager.connectionType);
		
		// A locally started Connect records true; a Respond to a remote request records false.
		OnSetInitiatedConnection.Invoke(!_remoteConnectionRequest);
		
    	OnChangeState.Invoke(_manager.reconstructingState);
    }


	protected virtual void HandleDisconnected()
	{
		
		// Only subscribed in ConnectionSucceeded right after the detector is created, so
		// _disconnectionDetector is set whenever this runs.
		_disconnectionDetector.OnDisconnected -= HandleDisconnected;
		SOLBEZONetworkLayer.OnNetworkLayerSpawned -= HandleNetworkLayerSpawned;
		
		ConnectionFailed(SOLBEZONetworkError.DisconnectionBeforeSetupComplete);
	}
	
	
    protected virtual void ConnectionFailed(SOLBEZONetworkError failureType)
    {
    	_connectionInProgress = false;
    	
    	// The branches below only choose a log message; every failure type, including ones not
    	// listed, still notifies OnConnectionFailed and fails out.
    	if (failureType == SOLBEZONetworkError.BroadcastTimeout)
		{
    		UnityEngine.Debug.Log("Connection timed out!");
		}
    	else if (failureType == SOLBEZONetworkError.CastConnectionFailed_NoError ||
    		failureType == SOLBEZONetworkError.CastConnectionFailed_ErrorCodeMalformed ||
    		failureType == SOLBEZONetworkError.CastConnectionFailed_GooglePlayServicesUpdateRequired ||
    		failureType == SOLBEZONetworkError.CastConnectionFailed_RemoteDisplayConfigurationRejected ||
    		failureType == SOLBEZONetworkError.CastConnectionFailed_RemoteDisplayUnsupported)
    	{
    		UnityEngine.Debug.Log("ChromeCast Connection Failed!");
    	}
    	else if (failureType == SOLBEZONetworkError.AirplayConnectionFailed_WifiDisconnected)
    	{
    		UnityEngine.Debug.Log("Airplay Connection Failed!");
    	}
    	else if (failureType == SOLBEZONetworkError.AirplayConnectionFailed_UserClosedPopup)
    	{
    		UnityEngine.Debug.Log("Airplay Connection Closed");
    	}
		else if (failureType == SOLBEZONetworkError.UnimplementedConnectionType)
		{
    		UnityEngine.Debug.LogError("UNIMPLEMENTED CONNECTION TYPE!");
		}
    	else if (failureType == SOLBEZONetworkError.DisconnectionBeforeSetupComplete)
		{
    		UnityEngine.Debug.LogError("Disconnected Before Setup Completed!");
		}
		
		// Listeners get the device before FailOut may clear the selection.
		OnConnectionFailed(_manager.selectedDeviceOption, failureType);
		
    	FailOut();
    }

    
    protected override void FailOut()
    {
    	// While reconnecting, the selected device is kept so matchmaking can look for it again.
    	// Matchmaking is queued to resume once deactivation finishes.
    	if (!_manager.reconnecting)
    	{
			OnSetSelectedDeviceOption.Invoke(null);
    	}
		OnSetQueuedState.Invoke(_manager.matchmakingState);
		
		OnChangeState.Invoke(_manager.deactivatingState);
    }
    
    
    protected void HandleRespondingToRequestChanged (bool remoteConnectionRequest)
    {
    	// Only updates the flag; it takes effect when ProceedToReconstruction records who
    	// initiated the connection.
    	_remoteConnectionRequest = remoteConnectionRequest;
    }

    
    public override void ActiveUpdate(float deltaTime)
    {
        base.ActiveUpdate (deltaTime);
        
        if (_connectionInProgress)
		{
        	// Example: with a timeout of 10 and a deltaTime of 0.5 each frame, the timer reaches
        	// 10 on the 20th frame and the attempt fails. ConnectionFailed clears
        	// _connectionInProgress, so the timeout fires only once.
        	if (_timeoutLength > 0)
        	{
				_timeoutTimer += deltaTime;
				
				if (_timeoutTimer >= _timeoutLength)
				{
					ConnectionFailed(SOLBEZONetworkError.BroadcastTimeout);
				}
			}
        	else if (_timeoutLength == 0)
        	{
        		UnityEngine.Debug.LogError("CacheTimeoutLengthFromConfigFile() was never run during construction of class " + this.GetType());
        	}
		}
    }
    
    
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
    	DoManualDisconnectInternal();
    	return true;
    }
}
