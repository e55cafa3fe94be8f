/// <summary>
/// Four gameplay test modes, with None as the zero default.
/// </summary>
public enum GameplayTestMode
{
	None,
	ContentTest,
	OrderedContent,
	FavoriteContent
}
