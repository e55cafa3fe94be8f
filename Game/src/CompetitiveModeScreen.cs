/// <summary>
/// Ten competitive-mode screens from SplashScreen to GameOver, with None at zero.
/// </summary>
public enum CompetitiveModeScreen
{
	None,
	SplashScreen,
	TeamSetup,
	PassThePhone,
	PlayerSelect,
	PackSelect,
	Gameplay,
	ScoreCorrection,
	RoundOver,
	Victory,
	GameOver
}
