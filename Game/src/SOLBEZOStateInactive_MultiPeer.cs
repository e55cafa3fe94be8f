/// <summary>
/// MultiPeer variant with no added behaviour; it exists so the factory has a type to create.
/// </summary>
public class SOLBEZOStateInactive_MultiPeer
    : SOLBEZOStateInactive
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateInactive_MultiPeer() { }
}
