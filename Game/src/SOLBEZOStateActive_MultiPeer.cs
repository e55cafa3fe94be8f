using UnityEngine;


/// <summary>
/// MultiPeer variant with no added behaviour; it exists so the factory has a type to create.
/// </summary>
public class SOLBEZOStateActive_MultiPeer
    : SOLBEZOStateActive
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateActive_MultiPeer() { }
}
