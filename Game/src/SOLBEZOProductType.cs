/// <summary>
/// Fourteen product types, numbered 0 to 13, with Unknown as the zero default.
/// </summary>
public enum SOLBEZOProductType
{
	Unknown,
	iPhone,
	iPad,
	iPodTouch,
	AppleTV,
	MacApple,
	MacSteam,
	WindowsSteam,
	Cast,
	Airplay,
	AndroidPhone,
	AndroidTablet,
	X1,
	XboxOne
}
