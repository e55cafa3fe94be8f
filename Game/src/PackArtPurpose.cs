/// <summary>
/// Uses for pack art, with NotSpecified as the zero default.
/// </summary>
public enum PackArtPurpose
{
	NotSpecified,
	TyperCallout,
	GuesserCallout,
	GuesserBackground
}
