/// <summary>
/// Negative command codes: Invalid is -1 and ManualDisconnect is -2.
/// </summary>
public enum SOLBEZOMultiPeerConnectionCmd
{
	Invalid = -1,
	ManualDisconnect = -2
}
