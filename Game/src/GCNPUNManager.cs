/*
 * Wraps Photon PUN for the game. Callers connect to a master server, which can be pinned to one
 * region, then create or join a room named by a room code. Each Photon callback this class
 * overrides is re-raised as a C# event that other code subscribes to. Before connecting, it puts
 * the device name, device ID and product type on the local player. Disconnects and create or join
 * failures go to SOLBEZO.HandleNetworkError before the matching event fires. One instance is kept
 * in a static field that Awake sets, and Singleton() creates it from a configured prefab on first
 * access.
 */
using Photon.Pun;
using Photon.Realtime;
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using Prime31;

public class GCNPUNManager : MonoBehaviourPunCallbacks, IOnEventCallback {
    /// <summary>
    /// Keys for the local player's custom properties; SetLocalPlayerValues fills in the device ID
    /// and product type entries.
    /// </summary>
    public const string PROPERTY_KEY_DEVICE_ID = "deviceID";
    public const string PROPERTY_KEY_PRODUCT_TYPE = "productType";
    public const string PROPERTY_KEY_RECONNECTING = "reconnecting";
    /// <summary>
    /// Supplies the game version and log level read in Awake, and the empty-room TTL and player cap
    /// used whenever a room is made, so it must be assigned on the prefab.
    /// </summary>
    [SerializeField]
    protected GCNPUNConfig _punConfig;

    /// <summary>
    /// Reset to Display in Awake, so a value set in the inspector is replaced at startup; change it
    /// through TargetRole after that.
    /// </summary>
    public SOLBEZODeviceRole _targetRole;

    //  for checking if we're in the middle of connecting to the master server
    protected bool _isConnectingToMasterServer;
    /// <summary>
    /// Holds the code from the last create or join call. It is stored before Photon answers, so it
    /// stays set even when that call fails.
    /// </summary>
    protected string _roomCode = string.Empty;
    /// <summary>
    /// Stays Unknown until a master connection or room join reports a cloud region that
    /// PUNRoomCodeHelper.GetRegion recognises.
    /// </summary>
    protected EPUNRegion _serverRegion = EPUNRegion.Unknown;

    public UIReconnectingPopupPUN ConnectionPopup { get { return _connectionPopup; } set { _connectionPopup = value; } }
    protected UIReconnectingPopupPUN _connectionPopup;

    public SOLBEZODeviceRole TargetRole { get { return _targetRole; } set { _targetRole = value; } }
    public string RoomCode { get { return _roomCode; } }
    public EPUNRegion ServerRegion { get { return _serverRegion; } }
    /// <summary>
    /// Lowercases the enum name, e.g. USW gives "usw", the same form as the keys
    /// PUNRoomCodeHelper.GetRegion looks up.
    /// </summary>
    public string ServerRegionStr { get { return _serverRegion.ToString().ToLower(); } }

    #region Events
    /// <summary>
    /// Each event is raised from the Photon callback of the matching name below, after any error
    /// reporting done there.
    /// </summary>
    public event Action onConnectedToMaster;
    public event Action<DisconnectCause> onDisconnectedFromGameServer;
    public event Action<DisconnectCause> onDisconnectedFromMasterServer;
    public event Action<DisconnectCause> onDisconnectedFromNameServer;
    public event Action onCreatedRoom;
    public event Action<short, string> onCreateRoomFailed;
    public event Action<short, string> onJoinRoomFailed;
    public event Action onJoinedRoom;
    public event Action onLeftRoom;
    public event Action<Player> onPlayerEnteredRoom;
    public event Action<Player> onPlayerLeftRoom;
    public event Action<EventData> onEvent;
    #endregion

    private void Awake() {
        PhotonNetwork.GameVersion = _punConfig.PhotonGameVersion;
        PhotonNetwork.LogLevel = _punConfig.LogLevel;
        // With scene sync on, PUN loads the master client's scene on the other clients when the
        // master client calls PhotonNetwork.LoadLevel.
        PhotonNetwork.AutomaticallySyncScene = true;
        _isConnectingToMasterServer = false;
        _targetRole = SOLBEZODeviceRole.Display;
        // Setting _singleton here lets Singleton() use the new instance right after Instantiate,
        // because Awake runs during that call.
        _singleton = this;
    }

    #region Actions
    /// <summary>
    /// Returns false without changing anything if already connected and ready. Otherwise it sets
    /// the player values, marks a connection as in progress and asks Photon to connect, returning
    /// whether the request was accepted. OnConnectedToMaster or OnDisconnected later clears the
    /// in-progress flag.
    /// </summary>
    public bool ConnectToMasterServer(EPUNRegion serverRegion = EPUNRegion.Unknown) {
        if (PhotonNetwork.IsConnectedAndReady) {
            Debug.LogError("We're already connected!");
            return false;
        }

        SetLocalPlayerValues();
        _isConnectingToMasterServer = true;
        // Unknown becomes a null fixed region, which leaves the choice of region to Photon; any
        // other value pins the region by its enum name, e.g. EU becomes "EU".
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = serverRegion == EPUNRegion.Unknown ? null : serverRegion.ToString();
        var result = PhotonNetwork.ConnectUsingSettings();
        // A request that Photon refuses outright is reported here as ConnectToServerFailed; the
        // bool is still returned to the caller.
        if (!result) {
            SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, SOLBEZONetworkError.ConnectToServerFailed);
        }
        return result;
    }

    /// <summary>
    /// The code serves as both the room name and the name of a default-type lobby, so each room
    /// sits in its own lobby. A ready master connection is required, and the result arrives later
    /// through OnCreatedRoom or OnCreateRoomFailed.
    /// </summary>
    public bool CreateRoomWithCode(string roomCode) {
        if (PhotonNetwork.IsConnectedAndReady) {
            _roomCode = roomCode;
            // EmptyRoomTtl keeps an emptied room alive for that many milliseconds; MaxPlayers caps
            // how many can be in it.
            RoomOptions roomOptions = new RoomOptions { EmptyRoomTtl = _punConfig.EmptyRoomTtl, MaxPlayers = _punConfig.MaxPlayersPerRoom };
            TypedLobby typedLobby = new TypedLobby(roomCode, LobbyType.Default);
            return PhotonNetwork.CreateRoom(roomCode, roomOptions, typedLobby);
        }
        else {
            Debug.LogError("Need to connect to a Master Server before attempting this!");
            return false;
        }
    }

    /// <summary>
    /// Joins only a room that already exists; a missing or full room comes back through
    /// OnJoinRoomFailed.
    /// </summary>
    public bool JoinRoomWithCode(string roomCode) {
        if (PhotonNetwork.IsConnectedAndReady) {
            _roomCode = roomCode;
            return PhotonNetwork.JoinRoom(roomCode);
        }
        else {
            Debug.LogError("Need to connect to a Master Server before attempting this!");
            return false;
        }
    }

    /// <summary>
    /// Uses the same options and lobby as CreateRoomWithCode, so a room made here matches one made
    /// there; Photon joins the room if it exists and creates it otherwise.
    /// </summary>
    public bool JoinOrCreateRoomWithCode(string roomCode) {
        if (PhotonNetwork.IsConnectedAndReady) {
            _roomCode = roomCode;
            RoomOptions roomOptions = new RoomOptions { EmptyRoomTtl = _punConfig.EmptyRoomTtl, MaxPlayers = _punConfig.MaxPlayersPerRoom };
            TypedLobby typedLobby = new TypedLobby(roomCode, LobbyType.Default);
            return PhotonNetwork.JoinOrCreateRoom(roomCode, roomOptions, typedLobby);
        }
        else {
            Debug.LogError("Need to connect to a Master Server before attempting this!");
            return false;
        }
    }

    /// <summary>
    /// Flushes queued outgoing commands first, so an event raised just before, such as the one from
    /// RaiseDisconnectEvent, is sent before the connection closes.
    /// </summary>
    public void Disconnect() {
        if (PhotonNetwork.IsConnected) {
            PhotonNetwork.SendAllOutgoingCommands();
        }
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Called from ConnectToMasterServer before the connect request, so the nickname and properties
    /// are already on the local player when a room is entered.
    /// </summary>
    protected void SetLocalPlayerValues() {
        PhotonNetwork.NickName = DeviceHelper.GetDeviceName();
        var localPlayerProperties = new ExitGames.Client.Photon.Hashtable();
        localPlayerProperties.Add(PROPERTY_KEY_DEVICE_ID, DeviceHelper.GetMyDeviceID());
        localPlayerProperties.Add(PROPERTY_KEY_PRODUCT_TYPE, SOLBEZO.GetIntendedProductType());
        PhotonNetwork.LocalPlayer.SetCustomProperties(localPlayerProperties);
    }
    #endregion Actions

    #region PhotonNetworkManagerCallbacks
    /// <summary>
    /// Clears the connecting flag, records the region and reports ping and region to analytics
    /// before subscribers run, so handlers already see ServerRegion set.
    /// </summary>
    public override void OnConnectedToMaster() {
        _isConnectingToMasterServer = false;
        _serverRegion = PUNRoomCodeHelper.GetRegion(PhotonNetwork.CloudRegion);
        AnalyticsManager.Singleton().ServerResponse(PhotonNetwork.GetPing(), PhotonNetwork.CloudRegion);
        this.onConnectedToMaster.fire();
    }

    /// <summary>
    /// Reports every disconnect as a network error, then picks the event by the server Photon was
    /// on; if that is none of the three, no event fires.
    /// </summary>
    public override void OnDisconnected(DisconnectCause cause) {
        _isConnectingToMasterServer = false;
        SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, cause);
        if (PhotonNetwork.Server == ServerConnection.GameServer) {
            this.onDisconnectedFromGameServer.fire(cause);
        }
        else if (PhotonNetwork.Server == ServerConnection.MasterServer) {
            this.onDisconnectedFromMasterServer.fire(cause);
        }
        else if (PhotonNetwork.Server == ServerConnection.NameServer) {
            this.onDisconnectedFromNameServer.fire(cause);
        }
    }

    public override void OnCreatedRoom() {
        this.onCreatedRoom.fire();
    }

    /// <summary>
    /// Passes Photon's return code to the error handler before subscribers get the code and
    /// message; OnJoinRoomFailed below follows the same order.
    /// </summary>
    public override void OnCreateRoomFailed(short returnCode, string message) {
        SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, returnCode);
        this.onCreateRoomFailed.fire(returnCode, message);
    }

    public override void OnJoinRoomFailed(short returnCode, string message) {
        SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, returnCode);
        this.onJoinRoomFailed.fire(returnCode, message);
    }

    /// <summary>
    /// Refreshes ServerRegion from the current cloud region before subscribers run.
    /// </summary>
    public override void OnJoinedRoom() {
        _serverRegion = PUNRoomCodeHelper.GetRegion(PhotonNetwork.CloudRegion);
        this.onJoinedRoom.fire();
    }

    public override void OnLeftRoom() {
        this.onLeftRoom.fire();
    }

    public override void OnPlayerEnteredRoom(Player newPlayer) {
        this.onPlayerEnteredRoom.fire(newPlayer);
    }

    public override void OnPlayerLeftRoom(Player otherPlayer) {
        this.onPlayerLeftRoom.fire(otherPlayer);
    }

    /// <summary>
    /// MonoBehaviourPunCallbacks registers this object as a callback target while it is enabled, so
    /// every Photon event reaches here and is forwarded with no filtering by code.
    /// </summary>
    public void OnEvent(EventData photonEvent) {
        this.onEvent.fire(photonEvent);
    }
    #endregion PhotonNetworkManagerCallbacks

    #region StaticMethods
    /// <summary>
    /// RaiseEventOptions.Default targets the other players in the room, so the notice goes to them
    /// and not to this client.
    /// </summary>
    public static void RaiseDisconnectEvent() {
        RaiseEvent(PUNEventCode.ManualDisconnect);
    }

    /// <summary>
    /// Sends only the event code, cast to a byte, with a null payload and reliable delivery.
    /// </summary>
    protected static void RaiseEvent(PUNEventCode eventCode) {
        PhotonNetwork.RaiseEvent((byte)eventCode, null, RaiseEventOptions.Default, SendOptions.SendReliable);
    }

    /// <summary>
    /// Like RaiseEvent, but ReceiverGroup.All also delivers the event back to this client through
    /// OnEvent.
    /// </summary>
    protected static void RaiseEventAll(PUNEventCode eventCode) {
        PhotonNetwork.RaiseEvent((byte)eventCode, null, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }
    #endregion StaticMethods

    #region Singleton
    protected static GCNPUNManager _singleton;
    /// <summary>
    /// Instantiates the configured prefab on first use; the name is then set through _singleton,
    /// which the new instance's Awake has already assigned.
    /// </summary>
    public static GCNPUNManager Singleton() {
        if (_singleton == null) {
            Instantiate(SOLBEZOConfig.Singleton().solbezoPUNManager);
            _singleton.gameObject.name = typeof(GCNPUNManager).ToString();
        }
        return _singleton;
    }
    #endregion Singletons
}
