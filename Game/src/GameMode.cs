/// <summary>
/// Game modes: Casual, Competitive, or None as the zero default.
/// </summary>
public enum GameMode
{
	None,
	Casual,
	Competitive
}
