/// <summary>
/// Two culture regions: USA is 0 and Canada is 1.
/// </summary>
public enum CultureRegion
{
	USA,
	Canada
}
