/*
 * Base class for the networking states. Each state reads shared values, such as the queued state,
 * from its SOLBEZOManager. It changes those values, and the current state, by raising events whose
 * listeners are added through the Add and Remove methods. The public user-callable actions default
 * to logging an error and returning false, so a subclass overrides only the actions its state
 * accepts. Deactivate and DoManualDisconnectInternal reset the shared values before they request
 * the manager's deactivating state.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Reflection;


public abstract class SOLBEZOState
{
	/// <summary>
	/// These concrete subclasses give each event field a fixed argument type. The nullable ones let
	/// a listener receive null, which ClearSharedManagerVariables and DoManualDisconnectInternal
	/// send to clear a value.
	/// </summary>
	protected class ChangeStateEvent : UnityEvent<SOLBEZOState> { }
	protected class DeviceOptionEvent : UnityEvent<SOLBEZODiscoveredDeviceOption> { }
	protected class BoolEvent : UnityEvent<bool> { }
	protected class NullableBoolEvent :UnityEvent<bool?> { }
	protected class DeviceRoleEvent : UnityEvent<SOLBEZODeviceRole?> { }
	protected class StringEvent : UnityEvent<string> { }

	/// <summary>
	/// The constructor does not set this field. Each InstantiateState factory assigns it right
	/// after construction, and Enter dereferences it, so a state must come from its factory before
	/// it is used.
	/// </summary>
	protected SOLBEZOManager _manager;

	protected ChangeStateEvent OnChangeState = new ChangeStateEvent();
	protected ChangeStateEvent OnSetQueuedState = new ChangeStateEvent();
	protected DeviceOptionEvent OnSetSelectedDeviceOption = new DeviceOptionEvent();
	protected BoolEvent OnSetReconnecting = new BoolEvent();
	protected BoolEvent OnSetPendingDisconnect = new BoolEvent();
	protected NullableBoolEvent OnSetInitiatedConnection = new NullableBoolEvent();
	protected DeviceRoleEvent OnSetDeviceRole = new DeviceRoleEvent();
	protected StringEvent OnSetRoomCode = new StringEvent();
	
	/// <summary>
	/// Static, so every state shares one hook. It starts as an empty lambda, so
	/// DoManualDisconnectInternal can call it directly when nothing else has been assigned.
	/// </summary>
	public static Action<SOLBEZOManager> OnNeedDisconnectCleanup = (SOLBEZOManager a) => {};

	protected SOLBEZOState()
	{
	}
	
	public virtual void Enter()
	{
		// Reaching the state that was queued uses up the queue, so null is signalled. Entering any
		// other state leaves the queue as it is.
		if(_manager.queuedState == this)
		{
			OnSetQueuedState.Invoke(null);
		}
		
		NetworkingStateDebug("Networking State Entered: " + ToString());
	}
	
	public virtual void Exit()
	{
		NetworkingStateDebug("Networking State Exited: " + ToString());
	}
	
	public void AddChangeStateListener(UnityAction<SOLBEZOState> call) { OnChangeState.AddListener(call); }
	public void RemoveChangeStateListener(UnityAction<SOLBEZOState> call) { OnChangeState.RemoveListener(call); }
	
	public void AddSetQueuedStateListener(UnityAction<SOLBEZOState> call) { OnSetQueuedState.AddListener(call); }
	public void RemoveSetQueuedStateListener(UnityAction<SOLBEZOState> call) { OnSetQueuedState.RemoveListener(call); }
	
	public void AddSetSelectedDeviceOptionListener(UnityAction<SOLBEZODiscoveredDeviceOption> call) { OnSetSelectedDeviceOption.AddListener(call); }
	public void RemoveSetSelectedDeviceOptionListener(UnityAction<SOLBEZODiscoveredDeviceOption> call) { OnSetSelectedDeviceOption.RemoveListener(call); }
	
	public void AddSetReconnectingListener(UnityAction<bool> call) { OnSetReconnecting.AddListener(call); }
	public void RemoveSetReconnectingListener(UnityAction<bool> call) { OnSetReconnecting.RemoveListener(call); }
	
	public void AddSetPendingDisconnectListener(UnityAction<bool> call) { OnSetPendingDisconnect.AddListener(call); }
	public void RemoveSetPendingDisconnectListener(UnityAction<bool> call) { OnSetPendingDisconnect.RemoveListener(call); }
	
	public void AddSetInitiatedConnectionListener(UnityAction<bool?> call) { OnSetInitiatedConnection.AddListener(call); }
	public void RemoveSetInitiatedConnectionListener(UnityAction<bool?> call) { OnSetInitiatedConnection.RemoveListener(call); }
	
	public void AddSetDeviceRoleListener(UnityAction<SOLBEZODeviceRole?> call) { OnSetDeviceRole.AddListener(call); }
	public void RemoveSetDeviceRoleListener(UnityAction<SOLBEZODeviceRole?> call) { OnSetDeviceRole.RemoveListener(call); }
	
	public void AddSetRoomCodeListener(UnityAction<string> call) { OnSetRoomCode.AddListener(call); }
	public void RemoveSetRoomCodeListener(UnityAction<string> call) { OnSetRoomCode.RemoveListener(call); }

	public virtual void ActiveUpdate(float deltaTime) {}

	/// <summary>
	/// Each state decides its own failure path. For example, SOLBEZOStateActivating only logs,
	/// while SOLBEZOStateActive queues itself and requests deactivation.
	/// </summary>
	protected abstract void FailOut();

	//PUBLIC USER-CALLABLE FUNCTIONS--------------------------------------------------------------------------------------
	
	public virtual bool Activate()
	{
		// This is the default for every user-callable action: report the concrete type and refuse
		// with false.
		LogUnsupportedMethodError("Activate");
		return false;
	}

	public virtual bool Deactivate()
	{
		// The shared values are reset first and then the deactivating state is requested. The base
		// always reports success.
		ClearSharedManagerVariables();
		
		OnChangeState.Invoke(_manager.deactivatingState);
		
		return true;
	}

	/// <summary>
	/// Sets the queued state, the selected device option and the initiated-connection flag to null,
	/// and sets reconnecting to false. Device role, room code and pending disconnect are left
	/// untouched.
	/// </summary>
	protected void ClearSharedManagerVariables()
	{
		OnSetQueuedState.Invoke(null);
		OnSetReconnecting.Invoke(false);
		OnSetSelectedDeviceOption.Invoke(null);
		OnSetInitiatedConnection.Invoke(null);
	}

	public virtual bool CreateGameLobby()
	{
		LogUnsupportedMethodError("CreateGameLobby");
		return false;
	}

	public virtual bool JoinGameLobby(string roomCode)
	{
		LogUnsupportedMethodError("JoinGameLobby");
		return false;
	}
	
	public virtual bool StartMatchmaking()
	{
		LogUnsupportedMethodError("StartMatchmaking");
		return false;
	}
	
	public virtual bool StopMatchmaking()
	{
		LogUnsupportedMethodError("StopMatchmaking");
		return false;
	}

	/// <summary>
	/// The base only drops the reconnecting flag. SOLBEZOStateActivating.StopMatchmaking calls it
	/// after clearing the queued matchmaking state.
	/// </summary>
	public virtual void DoStopMatchmakingInternal()
	{
		OnSetReconnecting.Invoke(false);
	}

	public virtual bool ManualDisconnect(bool requestedfromOtherDevice)
	{
		LogUnsupportedMethodError("ManualDisconnect");
		return false;
	}

	/// <summary>
	/// The teardown runs in this order: reset shared values, request the deactivating state, clear
	/// the device role, run the static cleanup hook with this manager, then set the needed
	/// connection types back to all supported.
	/// </summary>
	protected virtual void DoManualDisconnectInternal()
	{
		ClearSharedManagerVariables();
		
		OnChangeState.Invoke(_manager.deactivatingState);
		
		OnSetDeviceRole.Invoke(null);
		
		OnNeedDisconnectCleanup(_manager);
		
		SOLBEZO.SetNeededConnectionTypesToAllSupported();
	}
	
	public virtual bool ConnectTo(SOLBEZODiscoveredDeviceOption deviceOption, bool beServer, bool remoteConnectionRequest)
	{
		LogUnsupportedMethodError("ConnectTo");
		return false;
	}
	
	public virtual bool ReconstructionNeeded()
	{
		LogUnsupportedMethodError("ReconstructionNeeded");
		return false;
	}
	
	public virtual bool ReconstructionComplete(SOLBEZODeviceRole selectedDeviceRole)
	{
		LogUnsupportedMethodError("ReconstructionComplete");
		return false;
	}

	public virtual bool BeginPendingDisconnect()
	{
		LogUnsupportedMethodError("BeginPendingDisconnect");
		return false;
	}

	public virtual bool CancelPendingDisconnect()
	{
		LogUnsupportedMethodError("CancelPendingDisconnect");
		return false;
	}

	//------------------------------------------------------------------------------------------------------------


	//WIFI HELPER OVERRIDES------------------------------------------------------------------------
	
	public virtual void WifiAvailabilityChanged(bool available) {}
	
	
	//BLUETOOTH HELPER OVERRIDES------------------------------------------------------------------
	
	public virtual void BluetoothEnabledChanged(bool enabled) {}
	
	
	//IOS VOLUME MANAGER HELPER OVERRIDES--------------------------------------------------------

	public virtual void AppSuspended() {}
	public virtual void AppResumed() {}

	/// <summary>
	/// Unlike the user-callable actions, this declines silently and logs no error.
	/// </summary>
	public virtual bool ResumeReconnect()
	{
		return false;
	}

	//MISCELANEOUS METHODS------------------------------------------------------------------------
	
	protected void LogUnsupportedMethodError(string methodName)
	{
		// GetType returns the runtime type, so the message names the concrete subclass.
		Debug.LogError(methodName + " Method Not Supported by " + GetType().ToString());
	}

	protected static void LogUnsupportedInstantiationTypeError(SOLBEZOConnectionType connectionType)
	{
		Debug.LogError("No instantiation case for " + connectionType.ToString() + " in class " + new System.Diagnostics.StackFrame().GetMethod().DeclaringType.ToString());
	}

	protected void NetworkingStateDebug(string debugMessage)
	{
		// Logging stays off when no DebugConfig exists or when its network-state-machine flag is
		// false.
		if(DebugConfig.Singleton() != null && DebugConfig.Singleton().GetLogNetworkStateMachine())
		{
			Debug.Log(debugMessage);
		}
	}
}
