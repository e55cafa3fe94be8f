/// <summary>
/// Wi-Fi broadcast commands: None at 0, then five commands ending with AutoReconnectDiscovery.
/// </summary>
public enum SOLBEZOWifiBroadcastCmd
{
	None,
	ConnectToMe,
	OkayConnectingToYou,
	CanIConnectToYou,
	YesConnectToMe,
	AutoReconnectDiscovery
}
