/*
 * Adapts the Cast remote display simulator as an IGCNHelperMonoBehaviour with its own reliance
 * manager. It relies on no connection types, and Shutdown does nothing.
 */
using System.Collections.Generic;
using Google.Cast.RemoteDisplay.Internal;
using UnityEngine;

public class SOLBEZOCastRemoteDisplaySimulator : CastRemoteDisplaySimulator, IGCNHelperMonoBehaviour
{
    protected SOLBEZOHelperRelianceManager _relianceManager = new SOLBEZOHelperRelianceManager();


    #region IGCNHelperMonoBehaviour

    public MonoBehaviour GetMonoBehaviour()
    {
        return this;
    }

    public List<SOLBEZOConnectionType> GetReliantConnectionTypes()
    {
        return new List<SOLBEZOConnectionType>();
    }

    public bool AlreadySpawned()
    {
        // This finds active loaded objects of this type, which includes this object while it is
        // active, so the result is true once any one exists.
        var otherInstances = FindObjectsOfType<SOLBEZOCastRemoteDisplaySimulator>();
        return otherInstances.Length > 0;
    }

    public SOLBEZOHelperRelianceManager GetRelianceManager()
    {
        return _relianceManager;
    }

    public void Shutdown()
    {
        
    }
    #endregion
}
