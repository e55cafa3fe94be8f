/// <summary>
/// Network regions. Unknown is -1 and US starts at 0, so Count equals 12, the number of real
/// regions.
/// </summary>
public enum EPUNRegion
{
	Unknown = -1,
	US,
	USW,
	EU,
	AU,
	ASIA,
	CAE,
	IN,
	JP,
	RU,
	RUE,
	SA,
	KR,
	Count
}
