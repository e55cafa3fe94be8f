/*
 * Runs one connection type as a state machine: the constructor creates one object per state,
 * subscribes to each, then enters the inactive state. Public requests such as Activate,
 * JoinGameLobby or ConnectTo go to whichever state is current. A state never changes the manager's
 * fields itself; it raises events, and the handlers here switch the current state or store shared
 * data such as the queued state, device role and room code. The active flag changes only when the
 * active or deactivating state reports completion. ChangeNeeded compares that flag with the needed
 * flag to decide between Activate and Deactivate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drives one connection type through its states; the states request changes through listeners and
/// this class applies them.
/// </summary>
public class SOLBEZOManager
{
    /// <summary>
    /// Set once in the constructor; HandleSetSelectedDeviceOption checks incoming options against
    /// it, and the log messages name it.
    /// </summary>
    public readonly SOLBEZOConnectionType connectionType;

    /// <summary>
    /// First set at the end of the constructor, and after that only by HandleChangeStateEvent;
    /// every forwarded request goes to this object.
    /// </summary>
    protected SOLBEZOState _currentState;

    /// <summary>
    /// Not set by Activate or Deactivate themselves, only by the two completion handlers, so it
    /// stays false while activation is still running.
    /// </summary>
    protected bool _active;
    /// <summary>
    /// Starts from the constructor argument and afterwards changes only through ChangeNeeded.
    /// </summary>
    protected bool _needed;

    // State property data
    protected SOLBEZOState _queuedState;
    /// <summary>
    /// These fields are written only by handlers that states invoke through their listeners, and
    /// are read from outside through the matching read-only properties.
    /// </summary>
    protected SOLBEZODiscoveredDeviceOption _selectedDeviceOption;
    protected bool _reconnecting;
    protected bool _pendingDisconnect;
    protected bool? _initiatedConnection;
    protected SOLBEZODeviceRole? _deviceRole;
    /// <summary>
    /// Only updated with non-null roles, so it keeps a value after _deviceRole has been cleared.
    /// </summary>
    protected SOLBEZODeviceRole? _lastSelectedDeviceRole;
    protected string _roomCode;

    // States
    protected SOLBEZOStateInactive _inactiveState;
    protected SOLBEZOStateDeactivating _deactivatingState;
    protected SOLBEZOStateActivating _activatingState;
    protected SOLBEZOStateActive _activeState;
    protected SOLBEZOStateConnected _connectedState;
    protected SOLBEZOStateConnecting _connectingState;
    protected SOLBEZOStateUnexpectedDisconnect _unexpectedDisconnectState;
    protected SOLBEZOStateMatchmaking _matchmakingState;
    protected SOLBEZOStateReconstructing _reconstructingState;
    protected SOLBEZOStatePendingDisconnect _pendingDisconnectState;
    protected SOLBEZOStateInitializingLobby _initializingLobbyState;
    protected SOLBEZOStateInLobby _inLobbyState;
    protected SOLBEZOStateConnectingToLobby _connectingToLobbyState;

    /// <summary>
    /// Only non-null states are listed, so a state that did not instantiate gets no listeners.
    /// </summary>
    protected List<SOLBEZOState> _states; // For assigning listeners

    /// <summary>
    /// The order matters: every state is created before any listener is attached, and the first
    /// transition runs last, so events that the inactive state raises while entering already reach
    /// this manager.
    /// </summary>
    public SOLBEZOManager(SOLBEZOConnectionType _connectionType, bool needed)
    {
        connectionType = _connectionType;
        _needed = needed;

        _inactiveState = SOLBEZOStateInactive.InstantiateState(this);
        _deactivatingState = SOLBEZOStateDeactivating.InstantiateState(this);
        _activatingState = SOLBEZOStateActivating.InstantiateState(this);
        _activeState = SOLBEZOStateActive.InstantiateState(this);
        _connectedState = SOLBEZOStateConnected.InstantiateState(this);
        _connectingState = SOLBEZOStateConnecting.InstantiateState(this);
        _unexpectedDisconnectState = SOLBEZOStateUnexpectedDisconnect.InstantiateState(this);
        _matchmakingState = SOLBEZOStateMatchmaking.InstantiateState(this);
        _reconstructingState = SOLBEZOStateReconstructing.InstantiateState(this);
        _pendingDisconnectState = SOLBEZOStatePendingDisconnect.InstantiateState(this);
        _initializingLobbyState = SOLBEZOStateInitializingLobby.InstantiateState(this);
        _inLobbyState = SOLBEZOStateInLobby.InstantiateState(this);
        _connectingToLobbyState = SOLBEZOStateConnectingToLobby.InstantiateState(this);

        _states = new List<SOLBEZOState>();
        AddStateToListIfNonNull(_inactiveState);
        AddStateToListIfNonNull(_deactivatingState);
        AddStateToListIfNonNull(_activatingState);
        AddStateToListIfNonNull(_activeState);
        AddStateToListIfNonNull(_connectedState);
        AddStateToListIfNonNull(_connectingState);
        AddStateToListIfNonNull(_unexpectedDisconnectState);
        AddStateToListIfNonNull(_matchmakingState);
        AddStateToListIfNonNull(_reconstructingState);
        AddStateToListIfNonNull(_pendingDisconnectState);
        AddStateToListIfNonNull(_initializingLobbyState);
        AddStateToListIfNonNull(_inLobbyState);
        AddStateToListIfNonNull(_connectingToLobbyState);

        // Each listed state gets the same eight handlers, so any state can switch the current
        // state or set any piece of shared data.
        for (int i = 0; i < _states.Count; i++)
        {
            _states[i].AddChangeStateListener(HandleChangeStateEvent);
            _states[i].AddSetQueuedStateListener(HandleSetQueuedState);
            _states[i].AddSetSelectedDeviceOptionListener(HandleSetSelectedDeviceOption);
            _states[i].AddSetReconnectingListener(HandleSetReconnecting);
            _states[i].AddSetPendingDisconnectListener(HandleSetPendingDisconnect);
            _states[i].AddSetInitiatedConnectionListener(HandleSetInitiatedConnection);
            _states[i].AddSetDeviceRoleListener(HandleSetDeviceRole);
            _states[i].AddSetRoomCodeListener(HandleSetRoomCode);
        }

        // Activation and deactivation completion come only from these two states, and they alone
        // update _active.
        _activeState.OnActivationComplete += HandleActivationComplete;
        _deactivatingState.OnDeactivationComplete += HandleDeactivationComplete;

        // Calling the handler directly with a null current state means no Exit runs for the first
        // state.
        HandleChangeStateEvent(_inactiveState); // Initialize at the inactive state
    }

    #region Properties
    /// <summary>
    /// Read-only outside the class; to change it, call ChangeNeeded, which also starts activation
    /// or deactivation.
    /// </summary>
    public bool needed
    {
        get
        {
            return _needed;
        }
    }

    /// <summary>
    /// Only stored here; the manager never switches to the queued state itself.
    /// </summary>
    public SOLBEZOState queuedState
    {
        get
        {
            return _queuedState;
        }
    }

    public SOLBEZODiscoveredDeviceOption selectedDeviceOption
    {
        get
        {
            return _selectedDeviceOption;
        }
    }

    public bool reconnecting
    {
        get
        {
            return _reconnecting;
        }
    }

    public bool pendingDisconnect
    {
        get
        {
            return _pendingDisconnect;
        }
    }

    public bool? initiatedConnection
    {
        get
        {
            return _initiatedConnection;
        }
    }

    public SOLBEZODeviceRole? deviceRole
    {
        get
        {
            return _deviceRole;
        }
    }

    public SOLBEZODeviceRole? lastSelectedDeviceRole
    {
        get
        {
            return _lastSelectedDeviceRole;
        }
    }

    public string roomCode
    {
        get
        {
            return _roomCode;
        }
    }

    /// <summary>
    /// These return the instances made in the constructor; one can be null if its InstantiateState
    /// returned null.
    /// </summary>
    public SOLBEZOStateInactive inactiveState
    {
        get
        {
            return _inactiveState;
        }
    }

    public SOLBEZOStateDeactivating deactivatingState
    {
        get
        {
            return _deactivatingState;
        }
    }

    public SOLBEZOStateActivating activatingState
    {
        get
        {
            return _activatingState;
        }
    }

    public SOLBEZOStateActive activeState
    {
        get
        {
            return _activeState;
        }
    }

    public SOLBEZOStateConnected connectedState
    {
        get
        {
            return _connectedState;
        }
    }

    public SOLBEZOStateConnecting connectingState
    {
        get
        {
            return _connectingState;
        }
    }

    public SOLBEZOStateUnexpectedDisconnect unexpectedDisconnectState
    {
        get
        {
            return _unexpectedDisconnectState;
        }
    }

    public SOLBEZOStateMatchmaking matchmakingState
    {
        get
        {
            return _matchmakingState;
        }
    }

    public SOLBEZOStateReconstructing reconstructingState
    {
        get
        {
            return _reconstructingState;
        }
    }

    public SOLBEZOStatePendingDisconnect pendingDisconnectState
    {
        get
        {
            return _pendingDisconnectState;
        }
    }

    public SOLBEZOStateInitializingLobby initializingLobbyState
    {
        get
        {
            return _initializingLobbyState;
        }
    }

    public SOLBEZOStateInLobby inLobbyState
    {
        get
        {
            return _inLobbyState;
        }
    }

    public SOLBEZOStateConnectingToLobby connectingToLobbyState
    {
        get
        {
            return _connectingToLobbyState;
        }
    }
    #endregion

    /// <summary>
    /// Detaches from every state; call it before discarding the manager so states hold no reference
    /// to it.
    /// </summary>
    public void Cleanup()
    {
        // Once the listeners are removed, requests still go to _currentState, but state changes
        // and data the states raise no longer reach this manager.
        _activeState.OnActivationComplete -= HandleActivationComplete;
        _deactivatingState.OnDeactivationComplete -= HandleDeactivationComplete;

        for (int i = 0; i < _states.Count; i++)
        {
            _states[i].RemoveChangeStateListener(HandleChangeStateEvent);
            _states[i].RemoveSetQueuedStateListener(HandleSetQueuedState);
            _states[i].RemoveSetSelectedDeviceOptionListener(HandleSetSelectedDeviceOption);
            _states[i].RemoveSetReconnectingListener(HandleSetReconnecting);
            _states[i].RemoveSetPendingDisconnectListener(HandleSetPendingDisconnect);
            _states[i].RemoveSetInitiatedConnectionListener(HandleSetInitiatedConnection);
            _states[i].RemoveSetDeviceRoleListener(HandleSetDeviceRole);
            _states[i].RemoveSetRoomCodeListener(HandleSetRoomCode);
        }
    }

    /// <summary>
    /// Lets the constructor build _states without checking each state for null.
    /// </summary>
    protected void AddStateToListIfNonNull(SOLBEZOState state)
    {
        if (state != null)
        {
            _states.Add(state);
        }
    }

    #region State Event Handlers
    /// <summary>
    /// Exit on the old state always runs before Enter on the new one, and _currentState is set in
    /// between so Enter sees itself as current.
    /// </summary>
    protected void HandleChangeStateEvent(SOLBEZOState state)
    {
        // _currentState is null only on the constructor's first call, so only that call skips
        // Exit.
        if (_currentState != null)
        {
            _currentState.Exit();
        }

        _currentState = state;
        _currentState.Enter();
    }

    /// <summary>
    /// Storing the queued state does not change _currentState.
    /// </summary>
    protected void HandleSetQueuedState(SOLBEZOState state)
    {
        _queuedState = state;
    }

    /// <summary>
    /// Null clears the selection; an option for another connection type is logged and leaves the
    /// previous selection as it was.
    /// </summary>
    protected void HandleSetSelectedDeviceOption(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        if (deviceOption == null)
        {
            _selectedDeviceOption = null;
        }
        else if (deviceOption.connectionType == connectionType)
        {
            _selectedDeviceOption = deviceOption;
        }
        else
        {
            // The option is rejected, so the selection keeps whatever value it had before this
            // call.
            Debug.LogError(deviceOption.deviceDisplayName + " is connection type " + deviceOption.connectionType + " and this class is the handler for " + connectionType);
        }
    }

    /// <summary>
    /// Overwritten on every call; JoinGameLobby reads it through the reconnecting property.
    /// </summary>
    protected void HandleSetReconnecting(bool reconnecting)
    {
        _reconnecting = reconnecting;
    }

    protected void HandleSetPendingDisconnect(bool pendingDisconnect)
    {
        _pendingDisconnect = pendingDisconnect;
    }

    protected void HandleSetInitiatedConnection(bool? initiatedConnection)
    {
        _initiatedConnection = initiatedConnection;
    }

    protected void HandleSetDeviceRole(SOLBEZODeviceRole? deviceRole)
    {
        // Null clears the current role but keeps the last non-null role, so a reconnect can
        // restore it.
        if (deviceRole != null) _lastSelectedDeviceRole = deviceRole;
        _deviceRole = deviceRole;
    }

    protected void HandleSetRoomCode(string roomCode)
    {
        _roomCode = roomCode;
    }
    #endregion

    #region Activation Event Handlers
    /// <summary>
    /// Both flag handlers set _active before they raise their event, so a subscriber that calls
    /// ChangeNeeded already sees the new value.
    /// </summary>
    protected void HandleActivationComplete()
    {
        _active = true;
        OnActivated(this);
    }

    protected void HandleDeactivationComplete()
    {
        _active = false;
        OnDeactivated(this);
    }
    #endregion

    /// <summary>
    /// Stores the flag first, then acts only when it differs from the active state; a change while
    /// activation is still running does not trigger a second call.
    /// </summary>
    public void ChangeNeeded(bool needed)
    {
        // Example: ChangeNeeded(true) while _active is false calls Activate; a second
        // ChangeNeeded(true) before completion calls Activate again, because _active is still
        // false. ChangeNeeded(false) while _active is false only stores the flag.
        _needed = needed;

        if (needed && !_active)
        {
            Activate();
        }
        else if (!needed && _active)
        {
            Deactivate();
        }
    }

    /// <summary>
    /// Returns the current state's answer; _active becomes true later, when the active state raises
    /// OnActivationComplete.
    /// </summary>
    public virtual bool Activate()
    {
        return _currentState.Activate();
    }

    /// <summary>
    /// Returns the current state's answer; _active becomes false later, when the deactivating state
    /// raises OnDeactivationComplete.
    /// </summary>
    public virtual bool Deactivate()
    {
        return _currentState.Deactivate();
    }

    /// <summary>
    /// Sets the shared target role before the state acts, because creating a lobby makes this
    /// device the display.
    /// </summary>
    public virtual bool CreateGameLobby()
    {
        // The role is written to the shared singleton even if the current state then rejects the
        // request and returns false.
        GCNPUNManager.Singleton().TargetRole = SOLBEZODeviceRole.Display;
        return _currentState.CreateGameLobby();
    }

    public virtual bool JoinGameLobby(string lobbyCode)
    {
        // While reconnecting the role from before the drop is kept rather than reset to input.
        if (!reconnecting)
        {
            GCNPUNManager.Singleton().TargetRole = SOLBEZODeviceRole.Input;
        }
        // The reconnecting flag is read before the call, so a state that changes it while joining
        // does not affect the role chosen here.
        return _currentState.JoinGameLobby(lobbyCode);
    }

    /// <summary>
    /// Not needed is only logged; the request still goes to the current state.
    /// </summary>
    public virtual bool StartMatchmaking()
    {
        // StartMatchmaking and StopMatchmaking only log when the manager is not needed; they do
        // not refuse the request.
        if (!_needed)
        {
            Debug.LogError("Tried to start matchmaking on manager for " + connectionType + " even though it's not needed.");
        }

        return _currentState.StartMatchmaking();
    }

    public virtual bool StopMatchmaking()
    {
        if (!_needed)
        {
            Debug.LogError("Tried to stop matchmaking on manager for " + connectionType + " even though it's not needed.");
        }

        return _currentState.StopMatchmaking();
    }

    /// <summary>
    /// The flag goes to the current state unchanged, and so does the bool the state returns.
    /// </summary>
    public virtual bool ManualDisconnect(bool requestedfromOtherDevice)
    {
        return _currentState.ManualDisconnect(requestedfromOtherDevice);
    }

    /// <summary>
    /// All three arguments are passed on unchanged; the connection type of the option is checked
    /// only when a state later raises it as the selected option.
    /// </summary>
    public virtual bool ConnectTo(SOLBEZODiscoveredDeviceOption deviceOption, bool beServer, bool remoteConnectionRequest)
    {
        return _currentState.ConnectTo(deviceOption, beServer, remoteConnectionRequest);
    }

    public virtual bool ReconstructionNeeded()
    {
        return _currentState.ReconstructionNeeded();
    }

    /// <summary>
    /// The role goes to the current state; the manager stores a role only when a state raises it
    /// through HandleSetDeviceRole.
    /// </summary>
    public virtual bool ReconstructionComplete(SOLBEZODeviceRole selectedDeviceRole)
    {
        return _currentState.ReconstructionComplete(selectedDeviceRole);
    }

    /// <summary>
    /// Like the other request methods, this one does not check _currentState for null, unlike the
    /// platform callbacks below.
    /// </summary>
    public virtual bool BeginPendingDisconnect()
    {
        return _currentState.BeginPendingDisconnect();
    }

    public virtual bool CancelPendingDisconnect()
    {
        return _currentState.CancelPendingDisconnect();
    }

    /// <summary>
    /// These callbacks may come from the platform, so a missing current state is tolerated.
    /// </summary>
    public void WifiAvailabilityChanged(bool available)
    {
        if (_currentState != null)
        {
            _currentState.WifiAvailabilityChanged(available);
        }
    }

    public void BluetoothEnabledChanged(bool enabled)
    {
        if (_currentState != null)
        {
            _currentState.BluetoothEnabledChanged(enabled);
        }
    }

    public void AppSuspended()
    {
        if (_currentState != null)
        {
            _currentState.AppSuspended();
        }
    }

    public void AppResumed()
    {
        if (_currentState != null)
        {
            _currentState.AppResumed();
        }
    }

    /// <summary>
    /// Returns false when there is no current state.
    /// </summary>
    public bool ResumeReconnect()
    {
        // Example: before the constructor's first transition _currentState is null and the method
        // returns false; after it, the result is the current state's.
        if (_currentState != null)
        {
            return _currentState.ResumeReconnect();
        }

        return false;
    }

    /// <summary>
    /// Only the current state gets ActiveUpdate; the other states get no update while they are not
    /// current.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (_currentState != null)
        {
            _currentState.ActiveUpdate(deltaTime);
        }
    }

    /// <summary>
    /// Both events start as empty delegates, so the completion handlers can invoke them without a
    /// null check while listeners are added with +=.
    /// </summary>
    public Action<SOLBEZOManager> OnActivated = (SOLBEZOManager a) => { };
    public Action<SOLBEZOManager> OnDeactivated = (SOLBEZOManager a) => { };
}
