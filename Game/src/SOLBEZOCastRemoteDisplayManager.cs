/*
 * Adapts the Cast remote display manager so it can be used as an IGCNHelperMonoBehaviour and
 * reached through the static Singleton() accessor. Start stores the instance in a static field and
 * OnDestroy clears it, so both AlreadySpawned and Singleton() follow that lifecycle. It relies
 * only on the Cast connection type.
 */
using System.Collections.Generic;
using UnityEngine;
using Google.Cast.RemoteDisplay;

public class SOLBEZOCastRemoteDisplayManager : CastRemoteDisplayManager, IGCNHelperMonoBehaviour
{
    private static SOLBEZOCastRemoteDisplayManager _singleton;

    protected SOLBEZOHelperRelianceManager _relianceManager = new SOLBEZOHelperRelianceManager();

    #region IGCNHelperMonoBehaviour

    //set singleton when started
    private void Start()
    {
        _singleton = this;
    }

    private void OnDestroy()
    {
        _singleton = null;
    }

    public MonoBehaviour GetMonoBehaviour()
    {
        return this;
    }

    public List<SOLBEZOConnectionType> GetReliantConnectionTypes()
    {
        var list = new List<SOLBEZOConnectionType>();
        list.Add(SOLBEZOConnectionType.Cast);
        return list; 
    }

    public bool AlreadySpawned()
    {
        // This is false before Start runs and after any instance is destroyed, because OnDestroy
        // sets the shared field to null.
        return _singleton != null;
    }

    public SOLBEZOHelperRelianceManager GetRelianceManager()
    {
        return _relianceManager;
    }

    public void Shutdown()
    {
        
    }
    #endregion

    #region Singleton

    public static SOLBEZOCastRemoteDisplayManager Singleton()
    {
        return _singleton;
    }

    #endregion
}
