/// <summary>
/// Twelve team identities, Poop through Hottie, numbered 0 to 11.
/// </summary>
public enum TeamId
{
	Poop,
	Banana,
	Penguin,
	Eyes,
	Alien,
	Unicorn,
	Avocado,
	BBall,
	Taco,
	BadBoi,
	Pizza,
	Hottie
}
