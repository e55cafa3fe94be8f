/*
 * Tracks which connection types currently rely on a helper, with no duplicates. Empty reports when
 * none remain, and deregistering a type that was never registered does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SOLBEZOHelperRelianceManager
{
    protected List<SOLBEZOConnectionType> _reliantConnectionTypes = new List<SOLBEZOConnectionType>();

    public SOLBEZOHelperRelianceManager()
    {
    }

    public void Register(SOLBEZOConnectionType connectionType)
    {
        if (!_reliantConnectionTypes.Contains(connectionType))
        {
            _reliantConnectionTypes.Add(connectionType);
        }
    }

    public void Deregister(SOLBEZOConnectionType connectionType)
    {
        _reliantConnectionTypes.Remove(connectionType);
    }

    public bool Empty()
    {
        return _reliantConnectionTypes.Count <= 0;
    }
}
