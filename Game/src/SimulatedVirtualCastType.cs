/// <summary>
/// Three simulated cast targets, with Cast at 0.
/// </summary>
public enum SimulatedVirtualCastType
{
	Cast,
	IPad,
	IPhoneX
}
