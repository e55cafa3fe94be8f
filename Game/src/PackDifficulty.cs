/// <summary>
/// Pack difficulties ordered Easy to ReallyHard, followed by a Random option.
/// </summary>
public enum PackDifficulty
{
	Easy,
	Medium,
	Hard,
	ReallyHard,
	Random
}
