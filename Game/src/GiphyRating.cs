/// <summary>
/// Five content ratings, Y through R, numbered 0 to 4 in declaration order.
/// </summary>
public enum GiphyRating
{
	Y,
	G,
	PG,
	PG13,
	R
}
