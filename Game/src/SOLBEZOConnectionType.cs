/// <summary>
/// Connection types. After Cast = 3 the values continue implicitly, so Airplay is 4, MultiPeer is 5
/// and PUN is 6.
/// </summary>
public enum SOLBEZOConnectionType
{
	None,
	Cast = 3,
	Airplay,
	MultiPeer,
	PUN
}
