/// <summary>
/// Eight color themes. DefaultBlue is 0, which is also the enum's default value.
/// </summary>
public enum EmojiCharadesColor
{
	DefaultBlue,
	BloodRed,
	GrassGreen,
	MellowYellow,
	BayonettaPurple,
	RoarinOrange,
	LovelyPink,
	SomberBlue
}
