/// <summary>
/// Three competitive round results: RoundOver, Victory and GameOver, numbered 0 to 2.
/// </summary>
public enum CompetitiveRoundOverState
{
	RoundOver,
	Victory,
	GameOver
}
