using UnityEngine;



/// <summary>
/// MultiPeer variant with no added behaviour; it exists so the factory has a type to create.
/// </summary>
public class SOLBEZOStatePendingDisconnect_MultiPeer
    : SOLBEZOStatePendingDisconnect
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStatePendingDisconnect_MultiPeer() { }
}
