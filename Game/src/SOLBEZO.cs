/*
 * Keeps one SOLBEZOManager per supported connection type, wires their state-machine events into
 * private handlers, and re-raises them through the public Action fields so the rest of the game
 * sees a single networking facade. Most calls need Initialize to have run first. Targeted
 * operations such as disconnect, reconstruction and resuming a reconnect go only to
 * _selectedManager. Broadcast operations such as matchmaking, Update, Wi-Fi changes and app
 * suspend or resume loop over every manager. The _connecting flag marks the span from
 * BeginConnecting until a connected event or a non-silent error, and it decides whether an error
 * is reported as OnConnectionFailed or OnNetworkError.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public static class SOLBEZO {
	/// <summary>
	/// Assigned in Initialize; until then GetProductCategory reads whatever value this field
	/// currently holds.
	/// </summary>
	private static SOLBEZOProductType _cachedProductType;
	/// <summary>
	/// Set in Initialize and read by RemoveUnsupportedConnectionTypes to pick which connection
	/// types this category cannot use.
	/// </summary>
	private static SOLBEZOProductCategory _productCategory;
	/// <summary>
	/// Manager that receives single-connection operations; null when none is selected. Cleared by a
	/// refused ConnectTo, HandleDisconnectCleanup and Deinitialize.
	/// </summary>
	private static SOLBEZOManager _selectedManager = null;
	/// <summary>
	/// Keyed by connection type and built only from supported types, so None is never a key;
	/// ConnectTo and HandleEnoughPlayersInLobby look managers up here.
	/// </summary>
	private static Dictionary<SOLBEZOConnectionType, SOLBEZOManager> _managerDictionary = null;
	/// <summary>
	/// Snapshot of the dictionary's values, used for every loop over managers.
	/// </summary>
	private static List<SOLBEZOManager> _managerList = null;
	/// <summary>
	/// True between BeginConnecting and FinishConnecting; HandleNetworkError uses it to route
	/// errors.
	/// </summary>
	private static bool _connecting = false;
	private static SOLBEZOMatchmakingManager _matchmakingManager = null;
	private static SOLBEZOWifiHelper _solbezoWifiHelper = null;
	private static NetworkErrorInfo _errorInfo = null;
    public static SOLBEZOProductCategory productCategory { get { return _productCategory; } }
	/// <summary>
	/// Filled and emptied only by the helper spawn and destroy handlers below.
	/// </summary>
	private static List<IGCNHelperMonoBehaviour> _activeHelpers = new List<IGCNHelperMonoBehaviour>();
	/// <summary>
	/// AsReadOnly returns a wrapper over the live list, so callers see later additions and removals
	/// but cannot modify the list.
	/// </summary>
	public static ReadOnlyCollection<IGCNHelperMonoBehaviour> activeHelpers { get { return _activeHelpers.AsReadOnly(); } }
	/// <summary>
	/// Every event starts with an empty delegate, so invoking it with no subscribers does not throw
	/// a NullReferenceException.
	/// </summary>
	public static Action OnNetworkingAvailabilityChanged = delegate { };
	public static Action<SOLBEZOConnectionType, SOLBEZODiscoveredDeviceOption, bool> OnConnectionRequested = delegate { };
	public static Action<SOLBEZOConnectionType, SOLBEZODiscoveredDeviceOption> OnConnected = delegate { };
	public static Action<SOLBEZOConnectionType, SOLBEZODiscoveredDeviceOption, NetworkErrorPreset> OnConnectionFailed = delegate { };
    public static Action<SOLBEZODiscoveredDeviceOption, SOLBEZODeviceRole, bool> OnManualDisconnect = delegate { };
    public static Action<SOLBEZODiscoveredDeviceOption, SOLBEZODeviceRole?> OnUnexpectedDisconnect = delegate { };
	public static Action<string, SOLBEZOConnectionType> OnLobbyCreated = delegate { };
	public static Action<NetworkErrorPreset> OnNetworkError = delegate { };
	public static Action OnDisconnectCleanup = delegate { };
	public static Action<SOLBEZODiscoveredDeviceOption, bool> OnReconstructionStarted = delegate { };
	public static Action OnReconstructionFailure = delegate { };

	private static bool _initialized = false;
	public static bool initialized { get { return _initialized; } }
	/// <summary>
	/// Set by SuspendReconnect and cleared by ResumeReconnect.
	/// </summary>
	private static bool _reconnectSuspended = false;
	public static bool reconnectSuspended { get { return _reconnectSuspended; } }

	/// <summary>
	/// Returns None while uninitialized or when no manager is selected.
	/// </summary>
	public static SOLBEZOConnectionType GetActiveConnectionType() {
		SOLBEZOConnectionType response = SOLBEZOConnectionType.None;
		if(_initialized && _selectedManager != null) {
			response = _selectedManager.connectionType;
		}
		return response;
	}

	/// <summary>
	/// Before Initialize this asks DeviceHelper on each call; after it, the value cached at
	/// initialization is returned.
	/// </summary>
	public static SOLBEZOProductType GetIntendedProductType() {
		if(_initialized) {
			return _cachedProductType;
		} else {
			return DeviceHelper.SOLBEZODecideProductType();
		}
	}

	/// <summary>
	/// The uninitialized branch looks the category up in config from _cachedProductType. Initialize
	/// depends on this branch to derive _productCategory.
	/// </summary>
	public static SOLBEZOProductCategory GetProductCategory() {
		if(_initialized) {
			return _productCategory;
		} else {
			return SOLBEZOConfig.Singleton().GetProductTypeInfo(_cachedProductType).productCategory;
		}
	}

	public static SOLBEZODiscoveredDeviceOption GetConnectedDeviceOption() {
		SOLBEZODiscoveredDeviceOption response = null;
		if(_initialized && _selectedManager != null) {
			response = _selectedManager.selectedDeviceOption;
		}
		return response;
	}

	public static SOLBEZODeviceRole? GetDeviceRole() {
		SOLBEZODeviceRole? response = null;
		if(_initialized && _selectedManager != null) {
			response = _selectedManager.deviceRole;
		}
		return response;
	}

	/// <summary>
	/// Returns an empty string rather than null when there is no role.
	/// </summary>
	public static string GetDeviceRoleString() {
		SOLBEZODeviceRole? deviceRole = GetDeviceRole();
		string response = string.Empty;
		if(deviceRole != null) {
			response = deviceRole.ToString();
		}
		return response;
	}

	/// <summary>
	/// Null when uninitialized or no manager is selected.
	/// </summary>
	public static string GetRoomCode() {
		string response = null;
		if(_initialized && _selectedManager != null) {
			response = _selectedManager.roomCode;
		}
		return response;
	}

	/// <summary>
	/// True if either end of the link is an X1. For example, a phone connected to an X1 gets true,
	/// and an X1 with no connection also gets true.
	/// </summary>
	public static bool HasX1Connection() {
		SOLBEZODiscoveredDeviceOption connectedDevice = GetConnectedDeviceOption();
		bool runningOnX1 = GetIntendedProductType().Equals(SOLBEZOProductType.X1);
		bool connectedToX1 = (connectedDevice != null && connectedDevice.productType.Equals(SOLBEZOProductType.X1));
		return runningOnX1 || connectedToX1;
	}

	/// <summary>
	/// Initialize runs only once per Deinitialize; a second call just logs an error.
	/// </summary>
	public static void Initialize() {
		if(!_initialized) {
			_selectedManager = null;
			// Order matters: the product type is cached first, and because _initialized is still
			// false the next line derives the category from it through config. The category must
			// be set before the supported types are filtered on the line after.
			_cachedProductType = GetIntendedProductType();
			_productCategory = GetProductCategory();
			List<SOLBEZOConnectionType> finalConnectionTypes = SOLBEZO.GetSupportedConnectionTypes();
			_managerDictionary = new Dictionary<SOLBEZOConnectionType, SOLBEZOManager>();
			for(int i = 0; i < finalConnectionTypes.Count; i++) {
				_managerDictionary.Add(finalConnectionTypes[i], new SOLBEZOManager(finalConnectionTypes[i], true));
			}
			// The list takes its order from the dictionary's enumeration order.
			_managerList = _managerDictionary.Values.ToList();
			// The Wi-Fi helper is created from the config prefab; Deinitialize destroys its
			// GameObject.
			_solbezoWifiHelper = GameObject.Instantiate(SOLBEZOConfig.Singleton().solbezoWifiHelperPrefab);
			SOLBEZOWifiHelper.OnWifiConnectedChanged += HandleWifiAvailabilityChanged;
			SOLBEZOState.OnNeedDisconnectCleanup += HandleDisconnectCleanup;
			_connecting = false;

			// The flag is raised before the managers are activated, so handlers fired during
			// Activate pass their initialized checks.
			_initialized = true;

			for(int i = 0; i < _managerList.Count; i++) {

                _managerList[i].activatingState.OnHelperSpawned += HandleHelperSpawned;
                _managerList[i].deactivatingState.OnDestroyHelper += HandleDestroyHelper;
                // The matchmaking, lobby-initializing and in-lobby states may be absent on a
                // manager, so they are null-checked. The other states are subscribed
                // unconditionally.
                if (_managerList[i].matchmakingState != null) {
                    _managerList[i].matchmakingState.OnConnectionRequested += HandleConnectionRequested;
                }
                
                _managerList[i].connectingState.OnConnectionFailed += HandleConnectionFailed;

                _managerList[i].connectedState.OnDeviceOptionConnected += HandleDeviceOptionConnected;
                _managerList[i].unexpectedDisconnectState.OnUnexpectedDisconnect += HandleUnexpectedDisconnect;
                if (_managerList[i].initializingLobbyState != null) {
                    _managerList[i].initializingLobbyState.OnLobbyCreated += HandleLobbyCreated;
                }
				if(_managerList[i].inLobbyState != null) {
					_managerList[i].inLobbyState.OnEnoughPlayersInLobby += HandleEnoughPlayersInLobby;
				}
				// Each manager is activated only after its handlers are attached, so events raised
				// during activation, such as a helper spawn, are received.
				_managerList[i].Activate();
			}
			// The matchmaking manager receives a read-only view of the manager list.
			_matchmakingManager = new SOLBEZOMatchmakingManager(_managerList.AsReadOnly());
			_errorInfo = NetworkErrorInfo.LoadData(MainController.Singleton().networkErrorData);
		} else {
			Debug.LogError("Tried to initialize SOLBEZO when it was already initialized!");
		}
	}

	/// <summary>
	/// Deinitialize tears down in this order: unsubscribe, destroy the Wi-Fi helper, deactivate and
	/// clean up managers, then clean up the matchmaking manager and clear all references.
	/// </summary>
	public static void Deinitialize() {
		if(_initialized) {
			// All listeners are detached before the managers are deactivated and cleaned up.
			// Events raised during teardown therefore no longer reach SOLBEZO's handlers.
			SOLBEZOWifiHelper.OnWifiConnectedChanged -= HandleWifiAvailabilityChanged;
			SOLBEZOState.OnNeedDisconnectCleanup -= HandleDisconnectCleanup;
			for(int i = 0; i < _managerList.Count; i++) {
                _managerList[i].activatingState.OnHelperSpawned -= HandleHelperSpawned;
                _managerList[i].deactivatingState.OnDestroyHelper -= HandleDestroyHelper;
                if(_managerList[i].matchmakingState != null) {
				    _managerList[i].matchmakingState.OnConnectionRequested -= HandleConnectionRequested;
                }
				
				_managerList[i].connectingState.OnConnectionFailed -= HandleConnectionFailed;

                _managerList[i].connectedState.OnDeviceOptionConnected -= HandleDeviceOptionConnected;
				_managerList[i].unexpectedDisconnectState.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
                if (_managerList[i].initializingLobbyState != null) {
                    _managerList[i].initializingLobbyState.OnLobbyCreated -= HandleLobbyCreated;
                }
                if (_managerList[i].inLobbyState != null) {
					_managerList[i].inLobbyState.OnEnoughPlayersInLobby -= HandleEnoughPlayersInLobby;
				}
			}
			if(_solbezoWifiHelper != null) {
				GameObject.Destroy(_solbezoWifiHelper.gameObject);
				_solbezoWifiHelper = null;
			}
			// Each manager is deactivated before Cleanup is called on it.
			for(int i = 0; i < _managerList.Count; i++) {
                _managerList[i].Deactivate();
				_managerList[i].Cleanup();
			}
			_managerList = null;
			_managerDictionary = null;
			_selectedManager = null;
			_matchmakingManager.Cleanup();
			_matchmakingManager = null;
			_errorInfo = null;
			_initialized = false;
		} else {
			Debug.LogError("Tried to deinitialize SOLBEZO when it wasn't initialized!");
		}
	}

	/// <summary>
	/// Asks every manager's matchmaking state to log its discovered device options.
	/// </summary>
	public static void LogMatchmakingDeviceOptions() {
		if(_initialized) {
			for(int i = 0; i < _managerList.Count; i++) {
				_managerList[i].matchmakingState.LogDeviceOptions();
			}
		} else {
			Debug.LogError("Cannot log device options when SOLBEZO is not initialized.");
		}
	}

	/// <summary>
	/// Selects the needed manager whose type matches and returns that manager's result. Returns
	/// false when no needed manager has the type. Unlike JoinGameLobby, this does not open a
	/// connecting window.
	/// </summary>
	public static bool CreateGameLobby(SOLBEZOConnectionType connectionType) {
		if(_initialized) {
			bool creatingLobby = false;
			for(int i = 0; i < _managerList.Count; i++) {
				if(_managerList[i].needed && _managerList[i].connectionType == connectionType) {
					SetSelectedManager(_managerList[i]);
					creatingLobby = _managerList[i].CreateGameLobby();
				}
			}
			return creatingLobby;
		} else {
			Debug.LogError("Cannot create game lobby if SOLBEZO is not initialized.");
			return false;
		}
	}

	/// <summary>
	/// After a successful join, a connecting window opens with no device option and a local
	/// request, unless the manager is reconnecting. _selectedManager is only dereferenced when a
	/// join succeeded, so it has been set by then.
	/// </summary>
	public static bool JoinGameLobby(SOLBEZOConnectionType connectionType, string lobbyCode) {
		if(_initialized) {
			bool joiningLobby = false;
			for(int i = 0; i < _managerList.Count; i++) {
				if(_managerList[i].needed && _managerList[i].connectionType == connectionType) {
					SetSelectedManager(_managerList[i]); // Set the manager
					joiningLobby = _managerList[i].JoinGameLobby(lobbyCode); // Use the manager
				}
			}
            if(joiningLobby && !_selectedManager.reconnecting) {
                BeginConnecting(connectionType, null, false);
            }
			return joiningLobby;
		} else {
			Debug.LogError("Cannot create game lobby if SOLBEZO is not initialized.");
			return false;
		}
	}

	/// <summary>
	/// A failure does not stop the loop; every needed manager is still asked. The result is true
	/// only if all of them succeed, and it is true when no manager is needed.
	/// </summary>
	public static bool StartMatchmaking() {
		if(_initialized) {
			bool allSuccesses = true;
			for(int i = 0; i < _managerList.Count; i++) {
				if(_managerList[i].needed) {
					if(!_managerList[i].StartMatchmaking()) {
						allSuccesses = false;
					}
				}
			}
			return allSuccesses;
		} else {
			Debug.LogError("Cannot start matchmaking if SOLBEZO is not initialized.");
			return false;
		}
	}

	/// <summary>
	/// Same all-must-succeed rule as StartMatchmaking, applied only to needed managers.
	/// </summary>
	public static bool StopMatchmaking() {
		if(_initialized) {
			bool allSuccesses = true;
			for(int i = 0; i < _managerList.Count; i++) {
				if(_managerList[i].needed) {
					if(!_managerList[i].StopMatchmaking()) {
						allSuccesses = false;
					}
				}
			}
			return allSuccesses;
		} else {
			Debug.LogError("Cannot run StopMatchmaking when SOLBEZO is not initialized.");
			return false;
		}
	}

	/// <summary>
	/// Shared by ManualDisconnect, CancelLobbySession and ReconstructionEarlyBailout; it returns
	/// false after logging when uninitialized or when nothing is selected.
	/// </summary>
	private static bool ManualDisconnect_Internal(bool requestedfromOtherDevice) {
		if(CanPerformActionOnSelectedManager("manually disconnect from")) {
			return _selectedManager.ManualDisconnect(requestedfromOtherDevice);
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The event fires before the disconnect, while the device option is still readable, and it
	/// fires even if no manager is selected.
	/// </summary>
	public static bool ManualDisconnect(SOLBEZODeviceRole deviceRole, bool requestedfromOtherDevice) {
		OnManualDisconnect(GetConnectedDeviceOption(), deviceRole, requestedfromOtherDevice);
		return ManualDisconnect_Internal(requestedfromOtherDevice);
	}

	/// <summary>
	/// Unlike ManualDisconnect, this raises no OnManualDisconnect event and never reports the
	/// request as coming from the other device.
	/// </summary>
	public static bool CancelLobbySession() {
		return ManualDisconnect_Internal(false);
	}

	/// <summary>
	/// A second call while already connecting only logs an error; the flag stays set and
	/// OnConnectionRequested still fires.
	/// </summary>
	private static void BeginConnecting(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest) {
		if (_connecting) {
			Debug.LogError("SOLBEZO thought we were already connecting when BeginConnecting was triggered.");
		}
		_connecting = true;
		OnConnectionRequested(connectionType, deviceOption, remoteConnectionRequest);
	}

	/// <summary>
	/// Closes the connecting window; a call while not connecting logs and leaves the flag false.
	/// </summary>
	private static void FinishConnecting() {
		if (!_connecting) {
			Debug.LogError("SOLBEZO thought we were not connecting when FinishConnecting was triggered.");
		}
		_connecting = false;
	}

	/// <summary>
	/// The manager is selected before its ConnectTo runs, and the selection is cleared if that call
	/// returns false. deviceOption must be non-null because its connectionType is read. This method
	/// does not change _connecting.
	/// </summary>
	public static bool ConnectTo(SOLBEZODiscoveredDeviceOption deviceOption, bool beServer, bool remoteConnectionRequest) {
		if(_initialized) {
			SOLBEZOManager manager = null;
			if(_managerDictionary.TryGetValue(deviceOption.connectionType, out manager) && manager != null) {
				SetSelectedManager(manager);
				bool connecting = manager.ConnectTo(deviceOption, beServer, remoteConnectionRequest);
				if(!connecting) {
					SetSelectedManager(null);
				}
				return connecting;
			} else {
				Debug.LogError("Connection Type " + deviceOption.connectionType.ToString() + " not supported on this device.");
				return false;
			}
		} else {
			Debug.LogError("Cannot run ConnectTo when SOLBEZO is not initialized.");
			return false;
		}
	}

	public static bool RespondToReconstructionStarted() {
		if(CanPerformActionOnSelectedManager("respond to")) {
			return _selectedManager.ReconstructionNeeded();
		} else {
			return false;
		}
	}

	public static bool ReconstructionComplete(SOLBEZODeviceRole selectedDeviceRole) {
		if(CanPerformActionOnSelectedManager("report reconstruction complete to")) {
			return _selectedManager.ReconstructionComplete(selectedDeviceRole);
		} else {
			return false;
		}
	}

	public static bool BeginPendingDisconnect() {
		if(CanPerformActionOnSelectedManager("begin a pending disconnect on")) {
			return _selectedManager.BeginPendingDisconnect();
		} else {
			return false;
		}
	}

	public static bool CancelPendingDisconnect() {
		if(CanPerformActionOnSelectedManager("cancel a pending disconnect on")) {
			return _selectedManager.CancelPendingDisconnect();
		} else {
			return false;
		}
	}

	/// <summary>
	/// Logs the supplied phrase in the message, for example "No selected SOLBEZOManager right now
	/// to respond to!".
	/// </summary>
	private static bool CanPerformActionOnSelectedManager(string desiredActionText) {
		if(_initialized) {
			if(_selectedManager != null) {
				return true;
			} else {
				Debug.LogError("No selected SOLBEZOManager right now to " + desiredActionText + "!");
				return false;
			}
		} else {
			Debug.LogError("SOLBEZO Not currently initialized!");
			return false;
		}
	}

	/// <summary>
	/// Every manager gets a needed flag, so any supported type not in the list becomes unneeded.
	/// For example, passing [PUN] on a device that supports PUN and MultiPeer leaves PUN needed and
	/// MultiPeer unneeded.
	/// </summary>
	public static void SetNeededConnectionTypes(List<SOLBEZOConnectionType> types) {
		if(_initialized) {
			List<SOLBEZOConnectionType> supportedConnectionTypes = RemoveUnsupportedConnectionTypes(types);
			for(int i = 0; i < _managerList.Count; i++) {
				bool flagAsNeeded = supportedConnectionTypes.Contains(_managerList[i].connectionType);
				_managerList[i].ChangeNeeded(flagAsNeeded);
			}
		} else {
			Debug.LogError("Cannot set needed connection types unless SOLBEZO is initialized.");
		}
	}

	public static void SetNeededConnectionTypes(SOLBEZOConnectionType type) {
		List<SOLBEZOConnectionType> types = new List<SOLBEZOConnectionType>();
		types.Add(type);
		SetNeededConnectionTypes(types);
	}

	/// <summary>
	/// The list is filtered here and then filtered again inside SetNeededConnectionTypes; the
	/// second pass removes nothing more.
	/// </summary>
	public static void SetNeededConnectionTypesToAllSupported() {
		List<SOLBEZOConnectionType> types = RemoveUnsupportedConnectionTypes(EnumHelper.GetEnumAsList<SOLBEZOConnectionType>());
		SetNeededConnectionTypes(types);
	}

	/// <summary>
	/// Reports the failure against the currently connected device option, then disconnects without
	/// flagging the request as remote.
	/// </summary>
	public static bool ReconstructionEarlyBailout(SOLBEZONetworkError failureType) {
		HandleConnectionFailed(GetConnectedDeviceOption(), failureType);
		return ManualDisconnect_Internal(false);
	}

	private static void HandleConnectionFailed(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZONetworkError failureType) {
		HandleNetworkError(deviceOption, failureType);
	}
	
	/// <summary>
	/// Converts a Photon disconnect cause into a SOLBEZO error. When the network this connection
	/// type depends on is unavailable, the cause is ignored. For example, PUN with reachability
	/// NotReachable plus TimeoutDisconnect becomes LostInternetConnection, not BroadcastTimeout.
	/// </summary>
	public static void HandleNetworkError(SOLBEZOConnectionType connectionType, Photon.Realtime.DisconnectCause cause) {
		SOLBEZONetworkError solbezoError;
		NetworkingType networkingType = GetReliantNetworkingType(connectionType);
		bool hasRelevantNetwork = IsNetworkAvailable(networkingType);

		if(hasRelevantNetwork) {
			switch(cause) {
				case Photon.Realtime.DisconnectCause.None:                              solbezoError = SOLBEZONetworkError.None;                        break;
				case Photon.Realtime.DisconnectCause.DisconnectByServerUserLimit:       solbezoError = SOLBEZONetworkError.PUN_DisconnectByServerUserLimit;        break;
				case Photon.Realtime.DisconnectCause.ExceptionOnConnect:                solbezoError = SOLBEZONetworkError.PUN_ExceptionOnConnect;        break;
				case Photon.Realtime.DisconnectCause.DisconnectByServer:                solbezoError = SOLBEZONetworkError.PUN_DisconnectByServer;        break;
				// TimeoutDisconnect maps to BroadcastTimeout rather than a PUN-prefixed error.
				case Photon.Realtime.DisconnectCause.TimeoutDisconnect:                 solbezoError = SOLBEZONetworkError.BroadcastTimeout;        break;
				case Photon.Realtime.DisconnectCause.Exception:                         solbezoError = SOLBEZONetworkError.PUN_Exception;        break;
				case Photon.Realtime.DisconnectCause.InvalidAuthentication:             solbezoError = SOLBEZONetworkError.PUN_InvalidAuthentication;        break;
				case Photon.Realtime.DisconnectCause.MaxCcuReached:                     solbezoError = SOLBEZONetworkError.PUN_MaxCcuReached;        break;
				case Photon.Realtime.DisconnectCause.InvalidRegion:                     solbezoError = SOLBEZONetworkError.PUN_InvalidRegion;        break;
				case Photon.Realtime.DisconnectCause.OperationNotAllowedInCurrentState: solbezoError = SOLBEZONetworkError.PUN_OperationNotAllowedInCurrentState;        break;
				case Photon.Realtime.DisconnectCause.CustomAuthenticationFailed:        solbezoError = SOLBEZONetworkError.PUN_CustomAuthenticationFailed;        break;
				case Photon.Realtime.DisconnectCause.DisconnectByServerLogic:           solbezoError = SOLBEZONetworkError.PUN_DisconnectByServerLogic;        break;
				case Photon.Realtime.DisconnectCause.AuthenticationTicketExpired:       solbezoError = SOLBEZONetworkError.PUN_AuthenticationTicketExpired;        break;
				case Photon.Realtime.DisconnectCause.DisconnectByClientLogic:           solbezoError = SOLBEZONetworkError.PUN_DisconnectByClientLogic;        break;
				case Photon.Realtime.DisconnectCause.DisconnectByServerReasonUnknown:   solbezoError = SOLBEZONetworkError.PUN_DisconnectByServerReasonUnknown;        break;
				// Causes not listed above map to None.
				default:
					solbezoError = SOLBEZONetworkError.None;
					break;
			}
		} else {
			solbezoError = SOLBEZONetworkError.LostInternetConnection;
		}

		HandleNetworkError(connectionType, solbezoError);
	}

	/// <summary>
	/// Both enum overloads funnel into the int-code overload below; this one also passes the device
	/// along.
	/// </summary>
	public static void HandleNetworkError(SOLBEZODiscoveredDeviceOption otherDevice, SOLBEZONetworkError solbezoError) {
		HandleNetworkError(otherDevice.connectionType, (int)solbezoError, otherDevice);
	}

	public static void HandleNetworkError(SOLBEZOConnectionType connectionType, SOLBEZONetworkError solbezoError) {
		HandleNetworkError(connectionType, (int)solbezoError);
	}

	/// <summary>
	/// Does nothing while uninitialized. During a connect, a non-silent error raises
	/// OnConnectionFailed and closes the window. A silent error, or any error outside a connect,
	/// raises OnNetworkError, and in that case _connecting is left unchanged.
	/// </summary>
	public static void HandleNetworkError(SOLBEZOConnectionType connectionType, int errorCode, SOLBEZODiscoveredDeviceOption otherDevice = null) {
		if(initialized) {
			NetworkErrorPreset errorData = _errorInfo.GetErrorData(errorCode);
			Debug.LogErrorFormat("[NetworkError] {0} (Error Code: {1})", errorData.title, errorData.errorCode);
			if(_connecting && !errorData.silentMode) {
				OnConnectionFailed(connectionType, otherDevice, errorData);
				FinishConnecting();
			} else {
				OnNetworkError(errorData);
			}
		}
	}

	/// <summary>
	/// Logs when the current selection already holds a device option, but the replacement happens
	/// regardless.
	/// </summary>
	private static void SetSelectedManager(SOLBEZOManager selectedManager) {
		if(_selectedManager != null && _selectedManager.selectedDeviceOption != null) {
			if(_selectedManager.selectedDeviceOption != null) {
				Debug.LogError("Already connected to " + _selectedManager.selectedDeviceOption.deviceDisplayName);
			} else {
				Debug.LogError("SOLBEZOManager for " + _selectedManager.connectionType.ToString() + "already the selected manager.");
			}
		}
		_selectedManager = selectedManager;
	}

	/// <summary>
	/// Opens the connecting window when a matchmaking state asks to connect to a discovered device.
	/// </summary>
	private static void HandleConnectionRequested(SOLBEZODiscoveredDeviceOption deviceOption, bool remoteConnectionRequest) {
		BeginConnecting(deviceOption.connectionType, deviceOption, remoteConnectionRequest);
	}

	/// <summary>
	/// OnConnected is raised before the connecting window is closed.
	/// </summary>
	private static void HandleDeviceOptionConnected(SOLBEZODiscoveredDeviceOption deviceOption) {
		OnConnected(deviceOption.connectionType, deviceOption);
		FinishConnecting();
	}

    private static void HandleUnexpectedDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? deviceRole) {
		OnUnexpectedDisconnect(deviceOption, deviceRole);
    }

	private static void HandleLobbyCreated(string roomCode, SOLBEZOConnectionType connectionType) {
        OnLobbyCreated(roomCode, connectionType);
	}

	/// <summary>
	/// Selects the manager for this type, but opens a remote-request connecting window only when it
	/// is reconnecting or the PUN target role is Display. Otherwise no window is opened here.
	/// </summary>
	private static void HandleEnoughPlayersInLobby(SOLBEZODiscoveredDeviceOption deviceOption, string roomCode, SOLBEZOConnectionType connectionType) {
		// Connect to the other player synced with you in the game lobby
		SetSelectedManager(_managerDictionary[connectionType]);
		if(_selectedManager.reconnecting || GCNPUNManager.Singleton().TargetRole == SOLBEZODeviceRole.Display) {
			BeginConnecting(connectionType, deviceOption, true);
		}
	}

	/// <summary>
	/// All enum values except the ones this product category marks unsupported, and except None.
	/// </summary>
	public static List<SOLBEZOConnectionType> GetSupportedConnectionTypes() {
		return RemoveUnsupportedConnectionTypes(EnumHelper.GetEnumAsList<SOLBEZOConnectionType>());
	}

	/// <summary>
	/// List.Remove drops only the first match, so a duplicate in the request survives. For example,
	/// [PUN, PUN] with PUN unsupported returns [PUN]. The input list is copied and is not modified.
	/// </summary>
	public static List<SOLBEZOConnectionType> RemoveUnsupportedConnectionTypes(List<SOLBEZOConnectionType> requestedConnectionTypes) {
		List<SOLBEZOConnectionType> remainingConnectionTypes = new List<SOLBEZOConnectionType>();
		List<SOLBEZOConnectionType> unsupportedConnectionTypes = new List<SOLBEZOConnectionType>();
		remainingConnectionTypes.AddRange(requestedConnectionTypes);
		unsupportedConnectionTypes.AddRange(SOLBEZOConfig.Singleton().GetProductCategoryData(_productCategory).unsupportedConnectionTypes);
		for(int i = 0; i < unsupportedConnectionTypes.Count; i++) {
			remainingConnectionTypes.Remove(unsupportedConnectionTypes[i]);
		}
		remainingConnectionTypes.Remove(SOLBEZOConnectionType.None);
		return remainingConnectionTypes;
	}
	
	/// <summary>
	/// Only sets the flag; no manager is told.
	/// </summary>
	public static void SuspendReconnect() {
		_reconnectSuspended = true;
	}

	/// <summary>
	/// The flag is cleared even when no manager is selected, in which case false is returned after
	/// the logged error.
	/// </summary>
	public static bool ResumeReconnect() {
		_reconnectSuspended = false;
		if(CanPerformActionOnSelectedManager("resume reconnect")) {
			return _selectedManager.ResumeReconnect();
		}
		return false;
	}

	/// <summary>
	/// Ticks every manager, needed or not; while uninitialized it logs an error on each call.
	/// </summary>
	public static void Update(float deltaTime) {
		if(_initialized) {
			for(int i = 0; i < _managerList.Count; i++) {
				_managerList[i].Update(deltaTime);
			}
		} else {
			LogUninitializedError();
		}
	}

	/// <summary>
	/// A device can type when its category's inputRoleDominance is greater than zero.
	/// </summary>
	public static bool IsTyperCapable() {
		return SOLBEZOConfig.Singleton().GetProductCategoryData(productCategory).inputRoleDominance > 0;
	}

	/// <summary>
	/// These checks log when uninitialized but still answer, using the uninitialized fallbacks of
	/// GetIntendedProductType and GetProductCategory.
	/// </summary>
	public static bool IsAppleTV() {
		if (!_initialized) {
			LogUninitializedError();
		}
		return GetIntendedProductType() == SOLBEZOProductType.AppleTV;
	}

	public static bool IsSetTopBox() {
		if (!_initialized) {
			LogUninitializedError();
		}
		return GetProductCategory() == SOLBEZOProductCategory.SetTopBox;
	}

	public static bool IsPhoneOrTablet() {
		if (!_initialized) {
			LogUninitializedError();
		}
		return IsPhoneOrTablet(GetProductCategory());
	}

	public static bool IsPhoneOrTablet(SOLBEZOProductCategory productCategory) {
		return productCategory == SOLBEZOProductCategory.ApplePhone
			|| productCategory == SOLBEZOProductCategory.AppleTablet
			|| productCategory == SOLBEZOProductCategory.AndroidPhone
			|| productCategory == SOLBEZOProductCategory.AndroidTablet;
	}

	public static bool IsAndroid(SOLBEZOProductCategory productCategory) {
		return productCategory == SOLBEZOProductCategory.AndroidPhone
			|| productCategory == SOLBEZOProductCategory.AndroidTablet;
	}

	public static bool IsAppleDevice(SOLBEZOProductType productType) {
		return productType == SOLBEZOProductType.AppleTV
			|| productType == SOLBEZOProductType.iPad
			|| productType == SOLBEZOProductType.iPhone
			|| productType == SOLBEZOProductType.iPodTouch
			|| productType == SOLBEZOProductType.MacApple
			|| productType == SOLBEZOProductType.MacSteam;
	}

	/// <summary>
	/// Requires both a Steam pass and a Windows or Mac Steam product type.
	/// </summary>
	public static bool IsValidSteamBuild() {
		if (!_initialized) {
			LogUninitializedError();
		}
		bool steamPass = PassManager.IsSteamBuild();
		return steamPass && (GetIntendedProductType() == SOLBEZOProductType.WindowsSteam || GetIntendedProductType() == SOLBEZOProductType.MacSteam);
	}

    public static bool IsPersonalComputer() {
		if (!_initialized) {
			LogUninitializedError();
		}
		return GetProductCategory() == SOLBEZOProductCategory.PersonalComputer;
    }

    /// <summary>
    /// True for X1, AppleTV, MacApple, or a valid Steam build.
    /// </summary>
    public static bool IsPremiumDownloadProduct() {
		if (!_initialized) {
			LogUninitializedError();
		}
		SOLBEZOProductType intendedProductType = GetIntendedProductType();
		return intendedProductType == SOLBEZOProductType.X1 || intendedProductType == SOLBEZOProductType.AppleTV || intendedProductType == SOLBEZOProductType.MacApple || IsValidSteamBuild();
    }
	
    /// <summary>
    /// Destroys the network layer, raises OnDisconnectCleanup, then clears the current selection;
    /// the manager argument does not pick which selection is cleared.
    /// </summary>
    private static void HandleDisconnectCleanup(SOLBEZOManager manager) {
		if(_initialized) {
			if(_selectedManager != null) {
				SOLBEZONetworkLayer.DestroyNetworkLayer();
				OnDisconnectCleanup();
				_selectedManager = null;
			} else {
				Debug.LogError("There is no selected SOLBEZOManager to disconnect from!");
			}
		} else {
			Debug.LogError("Cannot run this when SOLBEZO is not initialized!");
		}
	}

	/// <summary>
	/// Airplay and Cast need an actual Wi-Fi connection, MultiPeer only needs Wi-Fi enabled, and
	/// PUN needs reachable internet. Any other type logs and falls back to WifiConnection.
	/// </summary>
	public static NetworkingType GetReliantNetworkingType(SOLBEZOConnectionType connectionType) {
		if(connectionType == SOLBEZOConnectionType.Airplay) {
			return NetworkingType.WifiConnection;
		} else if(connectionType == SOLBEZOConnectionType.Cast) {
			return NetworkingType.WifiConnection;
		} else if(connectionType == SOLBEZOConnectionType.MultiPeer) {
			return NetworkingType.WifiEnabled;
		} else if(connectionType == SOLBEZOConnectionType.PUN) {
			return NetworkingType.ReachableInternet;
		} else {
			Debug.LogError("Need to add case handler for " + connectionType.ToString() + " in SOLBEZO.GetReliantNetworkingType!");
			return NetworkingType.WifiConnection;
		}
	}
	
    
    /// <summary>
    /// The public event fires even when uninitialized; managers are notified only after Initialize.
    /// </summary>
    private static void HandleWifiAvailabilityChanged(bool available) {
		OnNetworkingAvailabilityChanged();
		if(_initialized) {
			for(int i = 0; i < _managerList.Count; i++) {
				_managerList[i].WifiAvailabilityChanged(available);
			}
		}
	}

	private static void HandleBluetoothEnabledChanged(bool enabled) {
		OnNetworkingAvailabilityChanged();
		if(_initialized) {
			for(int i = 0; i < _managerList.Count; i++) {
				_managerList[i].BluetoothEnabledChanged(enabled);
			}
		}

	}

    /// <summary>
    /// Forwards the app lifecycle to every manager; does nothing while uninitialized.
    /// </summary>
    public static void AppSuspended() {
        if(_initialized) {
            for(int i = 0; i < _managerList.Count; i++) {
                _managerList[i].AppSuspended();
            }
        }
    }

    public static void AppResumed() {
        if(_initialized) {
            for(int i = 0; i < _managerList.Count; i++) {
                _managerList[i].AppResumed();
            }
        }
    }

	/// <summary>
	/// The layer counts as active when a Primary-display instance exists.
	/// </summary>
	public static bool IsNetworkLayerActive() {
		return SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary) != null;
	}

	/// <summary>
	/// WifiEnabled is reported as available unconditionally. ReachableInternet uses the timer's
	/// last recorded reachability rather than a fresh check.
	/// </summary>
	public static bool IsNetworkAvailable(NetworkingType networkingTypeToCheck) {
		if(_initialized) {
			if(networkingTypeToCheck == NetworkingType.WifiConnection) {
				return SOLBEZOWifiHelper.wifiConnected;
			} else if(networkingTypeToCheck == NetworkingType.WifiEnabled) {
				return true;
			} else if(networkingTypeToCheck == NetworkingType.ReachableInternet) {
				return MainController.Singleton().internetAccessibilityTimer.GetLastReachabilityState() != NetworkReachability.NotReachable;
			} else {
				Debug.LogError(networkingTypeToCheck.ToString() + " is not a supported NetworkingType to check availability on yet.");
				return false;
			}
		} else {
			LogUninitializedError();
			return false;
		}
	}

    /// <summary>
    /// Duplicates are not added twice; a repeat spawn only writes a log line.
    /// </summary>
    private static void HandleHelperSpawned(IGCNHelperMonoBehaviour helper) {
        if(!_activeHelpers.Contains(helper)) {
            _activeHelpers.Add(helper);
        } else {
            Debug.Log("Active Helpers list already contains " + helper.ToString());
        }
    }

    /// <summary>
    /// Removes the helper from tracking, shuts it down, then destroys its GameObject.
    /// </summary>
    private static void HandleDestroyHelper(IGCNHelperMonoBehaviour helper) {
        _activeHelpers.Remove(helper);
		helper.Shutdown();
		GameObject.Destroy(helper.GetMonoBehaviour().gameObject);
    }

	private static void LogUninitializedError() {
		Debug.LogError("SOLBEZO Not Initialized!");
	}

	/// <summary>
	/// True when a Secondary-display network layer instance exists.
	/// </summary>
	public static bool HasLocalSecondaryDisplay() {
		return SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary) != null;
	}
}
