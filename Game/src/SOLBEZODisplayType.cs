/// <summary>
/// Display type: Primary at 0 or Secondary at 1.
/// </summary>
public enum SOLBEZODisplayType
{
	Primary,
	Secondary
}
