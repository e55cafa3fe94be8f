/*
 * Activates the MultiPeer connection: the network type always counts as enabled, and on Apple
 * platforms a multipeer manager is created once from the configured prefab before the base helpers
 * spawn.
 */
using UnityEngine;


public class SOLBEZOStateActivating_MultiPeer
    : SOLBEZOStateActivating
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateActivating_MultiPeer() { }






    protected override bool NeededNetworkTypeEnabled()
    {
        return true;
    }






    protected override void SpawnNeededHelpers()
    {
        // Introduce MultiPeer Manager
        if (Application.platform == RuntimePlatform.tvOS ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (SOLBEZOMultiPeerManager.Singleton() == null)
            {
                Object.Instantiate(SOLBEZOConfig.Singleton().solbezoMultiPeerManagerPrefab);
                (SOLBEZOMultiPeerManager.Singleton()).gameObject.name = typeof(SOLBEZOMultiPeerManager).ToString();
            }

            // This call sits inside the platform check, so on any other platform the base helpers
            // are not spawned either.
            base.SpawnNeededHelpers();
        }
    }
}
