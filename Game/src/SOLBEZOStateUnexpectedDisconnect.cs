using System;
using UnityEngine;


/// <summary>
/// Entered after a connection drops; it goes straight to deactivating with matchmaking queued and
/// reconnecting set, unless reconnect is suspended.
/// </summary>
public abstract class SOLBEZOStateUnexpectedDisconnect
    : SOLBEZOState
{
    /// <summary>
    /// Initialised to an empty delegate so it can be invoked with no subscribers.
    /// </summary>
    public Action<SOLBEZODiscoveredDeviceOption, SOLBEZODeviceRole?> OnUnexpectedDisconnect = delegate { };

    protected float _disconnectedTimer;






    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    protected SOLBEZOStateUnexpectedDisconnect() { }






    /// <summary>
    /// Subclasses MUST impliment a SUBCLASS instantiator method, otherwise they will default back
    /// to this super-class and things will break!
    /// </summary>
    public new static SOLBEZOStateUnexpectedDisconnect InstantiateState(SOLBEZOManager manager)
    {
        SOLBEZOStateUnexpectedDisconnect tmpRetVal;

        switch (manager.connectionType)
        {
            case SOLBEZOConnectionType.Airplay:
                tmpRetVal = new SOLBEZOStateUnexpectedDisconnect_Airplay();
                break;
            case SOLBEZOConnectionType.Cast:
                tmpRetVal = new SOLBEZOStateUnexpectedDisconnect_Cast();
                break;
            case SOLBEZOConnectionType.MultiPeer:
                tmpRetVal = new SOLBEZOStateUnexpectedDisconnect_MultiPeer();
                break;
            case SOLBEZOConnectionType.PUN:
                tmpRetVal = new SOLBEZOStateUnexpectedDisconnect_PUN();
                break;
            default:
                tmpRetVal = null;
                LogUnsupportedInstantiationTypeError(manager.connectionType);
                break;
        }

        if (tmpRetVal != null)
            tmpRetVal._manager = manager;
        return tmpRetVal;
    }






    /// <summary>
	/// Override this method to add listeners, start coroutines, lookup variables, etc.
	/// </summary>
    public override void Enter()
    {
        // Run super-class functionality BEFORE new code so references can be setup
        base.Enter();

        if (_manager.selectedDeviceOption != null)
        {
            _disconnectedTimer = 0.0f;

            // Optionally, system can be in suspended state and resume reconnecting on-the-fly down the road
            if (SOLBEZO.reconnectSuspended == false)
            {
                SendEventsAndStartReconnecting();
            }
        }
        else
        {
            Debug.LogError("Disconnected without a connected device set.");
        }
    }






    /// <summary>
    /// Response to ResumeReconnect. 
    /// </summary>
    public override bool ResumeReconnect()
    {
        SendEventsAndStartReconnecting();
        return true;
    }

    protected void SendEventsAndStartReconnecting()
    {
        // Subscribers are notified before cleanup so the selected device and last role are still
        // available to them.
        OnUnexpectedDisconnect(_manager.selectedDeviceOption, _manager.lastSelectedDeviceRole);
        OnNeedDisconnectCleanup(_manager);
        StartReconnecting();
    }

    protected virtual void StartReconnecting()
    {
        // The reconnecting flag must be set before matchmaking runs, because matchmaking reads it.
        OnSetReconnecting.Invoke(true);
        OnSetQueuedState.Invoke(_manager.matchmakingState);
        OnChangeState.Invoke(_manager.deactivatingState);
    }






    protected override void FailOut()
    {
        Debug.LogError("There should be no way to fail out of " + GetType());
    }






    /// <summary>
    /// Response to ManualDisconnect. 
    /// </summary>
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
        DoManualDisconnectInternal();

        return true;
    }
}
