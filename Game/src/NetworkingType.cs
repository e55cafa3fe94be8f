/// <summary>
/// Four kinds of network availability, including Wi-Fi and Bluetooth.
/// </summary>
public enum NetworkingType
{
	WifiConnection,
	Bluetooth,
	WifiEnabled,
	ReachableInternet
}
