/// <summary>
/// Byte-backed event codes, so every value must fit in 0 to 255. ManualDisconnect is 1.
/// </summary>
public enum PUNEventCode : byte
{
	ManualDisconnect = 1
}
