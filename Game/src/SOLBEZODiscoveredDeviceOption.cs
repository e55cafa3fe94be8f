/*
 * Represents one route by which a device was found: its ID, name, network endpoint, connection
 * type, product type and broadcast flags. It runs as a state machine whose states get a
 * back-reference to it. Each time the name is set, a display name is derived from it, with an
 * ellipsis added for truncated MultiPeer names. Static IsRouteToSameDevice lets callers group
 * several options for one physical device. AdoptDeviceInfo overwrites model, product type and name
 * from a DeviceInfoStruct and then raises OnDeviceInfoUpdated.
 */
using System;

[Serializable]
public class SOLBEZODiscoveredDeviceOption : StateMachine<SOLBEZODiscoveredDeviceOption, SOLBEZODiscoveredDeviceOptionState>
{
    protected string _deviceID;
    protected string _deviceName;
    protected string _deviceDisplayName;
    public readonly string networkAddress;
    public readonly int networkPort;
    public readonly SOLBEZOConnectionType connectionType;
    protected SOLBEZOProductType _productType;
    protected SOLBEZOWifiBroadcastCmd _broadcastCommand;
    protected string _bluetoothID;
    protected bool _shortenedBroadcast;

    protected bool _hasCachedDeviceModel;
    /// <summary>
    /// Starts empty. _hasCachedDeviceModel, not this value, tells whether SetDeviceModel has run,
    /// so an empty model that was set still counts as cached.
    /// </summary>
    protected string _cachedDeviceModel = string.Empty;

    /// <summary>
    /// Both delegates start as empty lambdas, so they can be invoked without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public Action<SOLBEZODiscoveredDeviceOption> OnMatchmakingTimeout = delegate { };
    public Action OnDeviceInfoUpdated = delegate { };

    public SOLBEZODiscoveredDeviceOption(string deviceID, string deviceName, string _networkAddress, int _networkPort, SOLBEZOConnectionType _connectionType, SOLBEZOProductType productType, SOLBEZOWifiBroadcastCmd broadcastCommand = SOLBEZOWifiBroadcastCmd.None, 
        string bluetoothID = "", bool shortenedBroadcast = false)
    {
        _deviceID = deviceID;
        networkAddress = _networkAddress;
        networkPort = _networkPort;
        connectionType = _connectionType;
        _productType = productType;
        _broadcastCommand = broadcastCommand;
        _bluetoothID = bluetoothID;
        _shortenedBroadcast = shortenedBroadcast;
        // Runs last because the display name depends on connectionType and _shortenedBroadcast,
        // which must already hold their constructor values.
        SetDeviceName(deviceName);
    }

    public string deviceID => _deviceID;
    public string deviceName => _deviceName;
    public string deviceDisplayName => _deviceDisplayName;
    public SOLBEZOProductType productType => _productType;
    public SOLBEZOWifiBroadcastCmd broadcastCommand => _broadcastCommand;
    public string bluetoothID => _bluetoothID;
    public bool shortenedBroadcast => _shortenedBroadcast;
    public bool hasCachedDeviceModel => _hasCachedDeviceModel;
    public string cachedDeviceModel => _cachedDeviceModel;

    protected override void AddState(SOLBEZODiscoveredDeviceOptionState state)
    {
        // The back-reference is set before the base registers the state, so the state can reach
        // this option from the moment it is added.
        state.discoveredDeviceOption = this;
        base.AddState(state);
    }

    /// <summary>
    /// Two IDs count as one device when they are equal or when the longer contains the shorter. For
    /// example, "AB12" and "xxAB12yy" match, while "AB12" and "AB13" do not.
    /// </summary>
    public static bool IsRouteToSameDevice(SOLBEZODiscoveredDeviceOption optionA, SOLBEZODiscoveredDeviceOption optionB)
    {
        if (optionA.deviceID.Length == optionB.deviceID.Length)
        {
            return optionB._deviceID == optionA._deviceID;
        }
        else if (optionA.deviceID.Length > optionB.deviceID.Length)
        {
            return optionA.deviceID.Contains(optionB.deviceID);
        }
        else
        {
            return optionB.deviceID.Contains(optionA.deviceID);
        }
    }

    public void SetDeviceName(string deviceName)
    {
        _deviceName = deviceName;

        if(connectionType == SOLBEZOConnectionType.MultiPeer)
        {
            // MultiPeer names are cut to MAX_DEVICE_NAME_BYTE_SIZE (63) UTF-8 bytes before
            // broadcast, so a flagged name of exactly 63 bytes is taken as truncated and shown as
            // "Name...". A 40-byte name, or any name without the flag, is shown unchanged.
            if(_shortenedBroadcast && System.Text.Encoding.UTF8.GetByteCount(deviceName) == SOLBEZOMultiPeerManager.MAX_DEVICE_NAME_BYTE_SIZE)
            {
                _deviceDisplayName = $"{deviceName}...";
            }
            else
            {
                _deviceDisplayName = deviceName;
            }
        }
        else
        {
            _deviceDisplayName = deviceName;
        }
    }

    public void SetDeviceID(string deviceID)
    {
        _deviceID = deviceID;
    }

    public void SetBluetoothID(string bluetoothID)
    {
        _bluetoothID = bluetoothID;
    }

    public void SetShortenedBroadcastBool(bool shortenedBroadcast)
    {
        _shortenedBroadcast = shortenedBroadcast;
    }

    public void SetDeviceModel(string deviceModel)
    {
        _cachedDeviceModel = deviceModel;
        _hasCachedDeviceModel = true;
    }

    public void SetBroadcastCommand(SOLBEZOWifiBroadcastCmd broadcastCommand)
    {
        _broadcastCommand = broadcastCommand;
    }

    public void AdoptDeviceInfo(DeviceInfoStruct info)
    {
        // Product type is assigned before SetDeviceName, and the event fires only after all three
        // fields are updated, so listeners see a consistent option. The ID and network fields are
        // left as they were.
        SetDeviceModel(info.deviceModel);
        _productType = info.productType;
        SetDeviceName(info.deviceName);
        OnDeviceInfoUpdated();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        SOLBEZODiscoveredDeviceOption other = obj as SOLBEZODiscoveredDeviceOption;

        if (other == null)
        {
            return false;
        }

        // Name, display name, cached model and broadcast command are left out, so two options that
        // differ only in those still compare equal.
        return this._deviceID == other._deviceID && this.networkAddress == other.networkAddress && this.networkPort == other.networkPort && this.connectionType == other.connectionType && this.productType == other.productType && this._bluetoothID == other._bluetoothID && this._shortenedBroadcast == other._shortenedBroadcast;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    [Serializable]
    public struct DeviceInfoStruct
    {
        public string deviceName;
        public SOLBEZOProductType productType;
        public string deviceModel;

        public static DeviceInfoStruct GenerateMyDeviceInfo()
        {
            // Builds the struct for this device from its name, the intended product type and
            // Unity's reported hardware model.
            return new DeviceInfoStruct
            {
                deviceName = DeviceHelper.GetDeviceName(),
                productType = SOLBEZO.GetIntendedProductType(),
                deviceModel = UnityEngine.SystemInfo.deviceModel
            };
        }
    }
}
