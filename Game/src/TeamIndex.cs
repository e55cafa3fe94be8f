/// <summary>
/// Two team slots: TeamA is 0 and TeamB is 1.
/// </summary>
public enum TeamIndex
{
	TeamA,
	TeamB
}
