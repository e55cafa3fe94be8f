/// <summary>
/// Eight product categories with Unknown at 0, covering phones, tablets, set-top boxes and
/// computers.
/// </summary>
public enum SOLBEZOProductCategory
{
	Unknown,
	ApplePhone,
	AppleTablet,
	SetTopBox,
	PersonalComputer,
	VideoStreamReceiver,
	AndroidPhone,
	AndroidTablet
}
