/// <summary>
/// Pass types with explicit values out of declaration order: OneDay is 5 while ThreeDay is 1.
/// </summary>
public enum PassType
{
	None = 0,
	OneDay = 5,
	ThreeDay = 1,
	ThirtyDay = 2,
	Lifetime = 3,
	PremiumX1 = 4,
	PremiumSteam = 6,
	PremiumMacAppStore = 7,
	PremiumAppleTVAppStore = 8
}
