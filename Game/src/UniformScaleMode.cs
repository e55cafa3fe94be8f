/// <summary>
/// Two uniform scale modes: CappedFill at 0 or ExpandedFill at 1.
/// </summary>
public enum UniformScaleMode
{
	CappedFill,
	ExpandedFill
}
