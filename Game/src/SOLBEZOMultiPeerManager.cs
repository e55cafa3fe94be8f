/*
 * Wraps Prime31's MultiPeer binding on Apple platforms. It advertises and browses under a service
 * type, keeps discovered peers keyed by peer ID as SOLBEZODiscoveredDeviceOption objects, and
 * re-raises the plugin's found, lost, invitation, connection and raw-data callbacks as its own
 * events. StartMultiPeer subscribes to the plugin and starts it. Stopping unsubscribes, clears
 * discovered peers and begins a cooldown, during which a new start is queued and then run from
 * Update once the configured length has passed. Incoming raw data is split by its leading Int16:
 * non-negative IDs go to OnNetworkCall, and negative ones go to the connection relay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;
using System.Linq;
using UnityEngine.Networking;

public partial class SOLBEZOMultiPeerManager : MonoBehaviour
{
    // EVENTS
    public event Action<short, SOLBEZOBufferReader> OnNetworkCall;
    public event Action<string> OnBrowserFinished, OnPeerConnectedEvent, OnPeerDisconnectedEvent;
    public event Action<SOLBEZODiscoveredDeviceOption> OnPeerFound, OnPeerLost;
    public event Action OnStartedMultiPeer, OnCanceledMultiPeerStart;
    public event Func<string, bool> OnReceivedInvitationEvent;

    // FUNCTION REFERENCES
    // None

    // CLASSES
    // None

    // ENUMS
    protected enum QueuedAction
    {
        None,
        StartMultiPeer
    }

    // GAME OBJECTS
    // None

    // COMPONENTS
    // None

    // DATA MEMBERS
    public const int MAX_DEVICE_NAME_BYTE_SIZE = 63;
    /// <summary>
    /// Both limits are UTF-8 byte counts. Names and peer IDs are shortened to them before
    /// MultiPeerBinding.start, and SetDeviceName on an option checks the same name limit to detect
    /// truncation.
    /// </summary>
    public const int MAX_PEER_ID_BYTE_SIZE = 63;

    protected bool _multiPeerActive;
    public bool multiPeerActive => _multiPeerActive;

    protected QueuedAction _queuedAction;

    protected bool _coolingDownMultiPeer;
    protected float _multiPeerCooldownStartTime;

    protected string _serviceType;
    
    protected bool _reconnecting;

    protected SOLBEZOMultiPeerConnectionRelay _connectionRelay;

    protected Dictionary<string, SOLBEZODiscoveredDeviceOption> _discoveredDeviceOptions;

    private const string DISCOVERY_KEY_DEVICE_NAME = "deviceName";
    private const string DISCOVERY_KEY_PRODUCT_TYPE = "productType";
    private const string DISCOVERY_KEY_RECONNECTING = "reconnecting";

    protected static SOLBEZOMultiPeerManager _singleton;

    protected void Awake()
    {
        // Only macOS, tvOS, iOS and the macOS editor are allowed. On any other platform the object
        // destroys itself, and none of the fields below are set up.
        if(Application.platform != RuntimePlatform.OSXPlayer &&
            Application.platform != RuntimePlatform.tvOS &&
                Application.platform != RuntimePlatform.IPhonePlayer &&
                    Application.platform != RuntimePlatform.OSXEditor)
        {
            Debug.LogError($"MultiPeer is not supported on {Application.platform}");
            Destroy(gameObject);
        }
        else
        {
            _multiPeerActive = false;
            
            _connectionRelay = new SOLBEZOMultiPeerConnectionRelay();
            _connectionRelay.Init();

            _discoveredDeviceOptions = new Dictionary<string, SOLBEZODiscoveredDeviceOption>();
            
            _singleton = this;
        }
    }

    protected void Update()
    {
        if(_coolingDownMultiPeer)
        {
            // Example: with a cooldown length of 2 and a stop at time 10, a queued start runs on
            // the first Update at or after time 12.
            if (Time.timeSinceLevelLoad - _multiPeerCooldownStartTime >= SOLBEZOConfig.Singleton().multiPeerCooldownLength)
            {
                _coolingDownMultiPeer = false;
                
                if (_queuedAction != QueuedAction.None)
                {
                    StartMultiPeerInternal();
                    _queuedAction = QueuedAction.None;
                }
            }
        }
    }

    protected void OnDestroy()
    {
        if (_multiPeerActive)
        {
            StopMultiPeer();
        }

        _connectionRelay.Deinit();
        
        if(_singleton == this)
        {
            _singleton = null;
        }
    }

    #region BROWSER

    protected string GetSafeDeviceName()
    {
        return StringHelper.ShortenToUTF8ByteSize(DeviceHelper.GetDeviceName(), MAX_DEVICE_NAME_BYTE_SIZE);
    }

    public List<SOLBEZODiscoveredDeviceOption> GetDiscoveredPeers()
    {
        List<SOLBEZODiscoveredDeviceOption> discoveredDevices = _discoveredDeviceOptions.Values.ToList<SOLBEZODiscoveredDeviceOption>();
        return discoveredDevices;
    }

    #endregion

    #region WIRE
    
    public List<string> GetConnectedPeers()
    {
        List<string> connectedDevices = new List<string>();
        return connectedDevices;
    }

    #endregion

    #region PUBLIC

    public void StartMultiPeer(string serviceType, bool reconnecting = false)
    {
        if (!_multiPeerActive)
        {
            // These are stored before either branch, so a start queued during cooldown uses them
            // later when Update calls StartMultiPeerInternal.
            _serviceType = serviceType;
            _reconnecting = reconnecting;
            
            if(_coolingDownMultiPeer)
            {
                _queuedAction = QueuedAction.StartMultiPeer;
            }
            else
            {
                StartMultiPeerInternal();
            }
        }
        else
        {
            Debug.LogError("Cannot call StartMultiPeer while MultiPeer is already active!");
        }
    }
    
    public void StopMultiPeer()
    {
        if(_multiPeerActive)
        {
            StopMultiPeerInternal();
        }
        else if(_coolingDownMultiPeer && _queuedAction == QueuedAction.StartMultiPeer)
        {
            _queuedAction = QueuedAction.None;
            OnCanceledMultiPeerStart.fire();
        }
        else
        {
            Debug.LogError("Cannot call StopMultiPeer while MultiPeer is not active or queued!");
        }
    }
    
    public void StopAdvertising()
    {
        if (_multiPeerActive)
        {
            MultiPeerBinding.stopAdvertising();
        }
        else
        {
            Debug.LogError("Cannot call StopAdvertising while MultiPeer is not active!");
        }
    }

    public void ConnectTo(SOLBEZODiscoveredDeviceOption deviceOption)
    {
        if (_multiPeerActive)
        {
            MultiPeerBinding.invitePeer(deviceOption.deviceID);
        }
        else
        {
            Debug.LogError("Cannot connect when MultiPeer is inactive!");
        }
    }

    #endregion

    #region PROTECTED

    protected void StartMultiPeerInternal()
    {
        // Handlers are attached before start so callbacks raised as the session comes up are not
        // missed; StopMultiPeerInternal detaches the same six.
        MultiPeerManager.foundPeerEvent += HandleFoundPeerEvent;
        MultiPeerManager.lostPeerEvent += HandleLostPeerEvent;
        MultiPeerManager.receivedInvitationEvent += HandleReceivedInvitationEvent;
        MultiPeerManager.peerDidChangeStateToConnectedEvent += HandlePeerDidChangeStateToConnectedEvent;
        MultiPeerManager.peerDidChangeStateToNotConnectedEvent += HandlePeerDidChangeStateToNotConnectedEvent;
        MultiPeerManager.receivedRawDataEvent += HandleReceivedRawDataEvent;

        Dictionary<string, string> discoveryInfo = new Dictionary<string, string>();
        discoveryInfo.Add(DISCOVERY_KEY_DEVICE_NAME, GetSafeDeviceName());
        discoveryInfo.Add(DISCOVERY_KEY_PRODUCT_TYPE, SOLBEZO.GetIntendedProductType().ToString());
        discoveryInfo.Add(DISCOVERY_KEY_RECONNECTING, _reconnecting.ToString());
        // The peer ID is the device's unique identifier cut to 63 UTF-8 bytes. The discovery info
        // carries the shortened name, product type and reconnecting flag as strings, which
        // HandleFoundPeerEvent parses back.
        MultiPeerBinding.start(StringHelper.ShortenToUTF8ByteSize(SystemInfo.deviceUniqueIdentifier, MAX_PEER_ID_BYTE_SIZE), _serviceType, discoveryInfo);

        _multiPeerActive = true;
        OnStartedMultiPeer.fire();
    }
   
    protected void StopMultiPeerInternal()
    {
        MultiPeerBinding.stop();

        MultiPeerManager.foundPeerEvent -= HandleFoundPeerEvent;
        MultiPeerManager.lostPeerEvent -= HandleLostPeerEvent;
        MultiPeerManager.receivedInvitationEvent -= HandleReceivedInvitationEvent;
        MultiPeerManager.peerDidChangeStateToConnectedEvent -= HandlePeerDidChangeStateToConnectedEvent;
        MultiPeerManager.peerDidChangeStateToNotConnectedEvent -= HandlePeerDidChangeStateToNotConnectedEvent;
        MultiPeerManager.receivedRawDataEvent -= HandleReceivedRawDataEvent;

        _discoveredDeviceOptions.Clear();
        _multiPeerActive = false;
        _coolingDownMultiPeer = true;
        _multiPeerCooldownStartTime = Time.timeSinceLevelLoad;
    }

    protected bool HandleReceivedInvitationEvent(string peerId)
    {
        if(OnReceivedInvitationEvent != null)
        {
            // Returns the subscriber's answer; if several are attached, the last one's result is
            // used, and with none this returns false.
            return OnReceivedInvitationEvent(peerId);
        }
        return false;
    }

    protected void HandleFoundPeerEvent(MultiPeerDiscoveryInfo discoveryInfo)
    {
        // A peer advertising that it is reconnecting is one to reconnect to by itself.
        SOLBEZOWifiBroadcastCmd broadcastCommand = bool.Parse(discoveryInfo.info[DISCOVERY_KEY_RECONNECTING]) ? SOLBEZOWifiBroadcastCmd.AutoReconnectDiscovery : SOLBEZOWifiBroadcastCmd.None;
        // bool.Parse, Enum.Parse and the dictionary lookups throw if the remote peer sent a
        // missing or malformed value, so such a peer produces no option.
        SOLBEZOProductType productType = (SOLBEZOProductType)Enum.Parse(typeof(SOLBEZOProductType), discoveryInfo.info[DISCOVERY_KEY_PRODUCT_TYPE]);
        // MultiPeer peers have no network endpoint, so the address is empty and the port is -1.
        // The shortened-broadcast flag stays false.
        SOLBEZODiscoveredDeviceOption deviceOption = new SOLBEZODiscoveredDeviceOption(discoveryInfo.peerId, discoveryInfo.info[DISCOVERY_KEY_DEVICE_NAME], string.Empty, -1,
                                                        SOLBEZOConnectionType.MultiPeer, productType, broadcastCommand);
        // Indexing rather than Add lets a peer found again replace its earlier option instead of
        // throwing, and OnPeerFound fires each time.
        _discoveredDeviceOptions[discoveryInfo.peerId] = deviceOption;
        OnPeerFound.fire(deviceOption);
    }

    protected void HandleLostPeerEvent(string peerId)
    {
        if(_discoveredDeviceOptions.ContainsKey(peerId))
        {
            SOLBEZODiscoveredDeviceOption removedDiscoveredDeviceOption = _discoveredDeviceOptions[peerId];
            _discoveredDeviceOptions.Remove(peerId);
            OnPeerLost.fire(removedDiscoveredDeviceOption);
        }
        else
        {
            Debug.LogError($"Lost Peer, but didn't have an entry for deviceId: {peerId}");
        }
    }

    #endregion

    #region WIRE

    public bool SendRawDataCall(string peerId, NetworkWriter writer, bool reliable)
    {
        // Sends the writer's bytes as one message; the return value is the binding's own success
        // result.
        return MultiPeerBinding.sendRawData(peerId, writer.AsArray(), reliable);
    }

    protected void HandlePeerDidChangeStateToConnectedEvent(string peerId)
    {
        OnPeerConnectedEvent.fire(peerId);
    }

    protected void HandlePeerDidChangeStateToNotConnectedEvent(string peerId)
    {
        OnPeerDisconnectedEvent.fire(peerId);
    }

    protected void HandleReceivedRawDataEvent(string peerId, byte[] data)
    {
        SOLBEZOBufferReader reader = new SOLBEZOBufferReader(data);

        // -1 is the fallback when the Int16 cannot be read; it takes the negative branch below,
        // and the relay rejects it as Invalid.
        short functionId = -1;
        try
        {
            functionId = reader.ReadInt16();
        }
        catch (System.SystemException e)
        {
            CrashlyticsManager.LogException("MultiPeer Read Error", $"Couldn't read the functionID from a MultiPeer RawDataEvent", e);
        }

        if (functionId >= 0)
        {
            // The reader is passed on positioned just after the ID, so handlers read only their
            // own arguments.
            OnNetworkCall.fire(functionId, reader);
        }
        else
        {
            _connectionRelay.HandleConnectionMessage(peerId, functionId, reader);
        }
    }

    #endregion

    public static SOLBEZOMultiPeerManager Singleton()
    {
        return _singleton;
    }
}
