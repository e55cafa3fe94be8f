using UnityEngine;



/// <summary>
/// MultiPeer variant with no added behaviour; it exists so the factory has a type to create.
/// </summary>
public class SOLBEZOStateReconstructing_MultiPeer
    : SOLBEZOStateReconstructing
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateReconstructing_MultiPeer() { }
}
