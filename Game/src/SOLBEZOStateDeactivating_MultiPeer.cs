/// <summary>
/// Before teardown, and after the base cleanup, stops the multipeer service when a manager exists
/// and reports it as active.
/// </summary>
public class SOLBEZOStateDeactivating_MultiPeer
    : SOLBEZOStateDeactivating
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateDeactivating_MultiPeer() { }






    protected override void PreDestructionCleanup()
    {
        base.PreDestructionCleanup();

        if (SOLBEZOMultiPeerManager.Singleton() != null && SOLBEZOMultiPeerManager.Singleton().multiPeerActive == true)
        {
            SOLBEZOMultiPeerManager.Singleton().StopMultiPeer();
        }
    }
}
