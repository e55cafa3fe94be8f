/// <summary>
/// Three iOS framework dependency levels: DontUse, Required or Optional.
/// </summary>
public enum IOSFrameworkDependency
{
	DontUse,
	Required,
	Optional
}
