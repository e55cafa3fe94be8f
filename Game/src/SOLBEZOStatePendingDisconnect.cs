using UnityEngine;


/// <summary>
/// Holds the session while a disconnect is pending; a detected drop or a manual disconnect ends it,
/// and a cancel returns to the connected state.
/// </summary>
public class SOLBEZOStatePendingDisconnect
    : SOLBEZOState
{
    protected SOLBEZODisconnectionDetector _disconnectionDetector;






    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStatePendingDisconnect() { }






    /// <summary>
    /// Subclasses MUST impliment a SUBCLASS instantiator method, otherwise they will default back
    /// to this super-class and things will break!
    /// </summary>
    public new static SOLBEZOStatePendingDisconnect InstantiateState(SOLBEZOManager manager)
    {
        SOLBEZOStatePendingDisconnect tmpRetVal;

        // Picks the transport-specific subclass; an unhandled connection type logs an error and
        // returns null, so callers must handle a null state.
        switch (manager.connectionType)
        {
            case SOLBEZOConnectionType.Airplay:
                tmpRetVal = new SOLBEZOStatePendingDisconnect_Airplay();
                break;
            case SOLBEZOConnectionType.Cast:
                tmpRetVal = new SOLBEZOStatePendingDisconnect_Cast();
                break;
            case SOLBEZOConnectionType.MultiPeer:
                tmpRetVal = new SOLBEZOStatePendingDisconnect_MultiPeer();
                break;
            case SOLBEZOConnectionType.PUN:
                tmpRetVal = new SOLBEZOStatePendingDisconnect_PUN();
                break;
            default:
                tmpRetVal = null;
                LogUnsupportedInstantiationTypeError(manager.connectionType);
                break;
        }

        // The manager reference is only set on a created state, because there is nothing to attach
        // it to otherwise.
        if (tmpRetVal != null)
            tmpRetVal._manager = manager;
        return tmpRetVal;
    }





    /// <summary>
	/// Override this method to add listeners, start coroutines, lookup variables, etc.
	/// </summary>
    public override void Enter()
    {
        // Start to monitor for any change in the device options list (Use 'manager.selectedDeviceOption' for state-specific parameterization)
        if (_manager.selectedDeviceOption != null)
        {
            // The detector watches the selected device's connection type; without a selected
            // option no detector exists and nothing calls FailOut on a drop.
            _disconnectionDetector = new SOLBEZODisconnectionDetector(_manager.selectedDeviceOption.connectionType);
            _disconnectionDetector.OnDisconnected += FailOut;
        }
        else
        {
            Debug.LogError("No device option set!");
        }

        //Run super-class functionality in-case it is needed
        base.Enter();
    }

    /// <summary>
    /// Override this method to remove listeners, stop any services look at 
    /// </summary>
    public override void Exit()
    {
        if (_disconnectionDetector != null)
        {
            _disconnectionDetector.OnDisconnected -= FailOut;
            _disconnectionDetector.Cleanup();
            _disconnectionDetector = null;
        }

        //Run super-class functionality
        base.Exit();
    }




    /// <summary>
    /// A drop while pending is treated as a manual disconnect; with no device role set, Input is
    /// passed as the fallback.
    /// </summary>
    protected override void FailOut()
    {
        SOLBEZODeviceRole tmpDeviceRole = _manager.deviceRole ?? SOLBEZODeviceRole.Input;
        SOLBEZO.ManualDisconnect(tmpDeviceRole, false);
    }






    /// <summary>
    /// Response to ManualDisconnect. 
    /// </summary>
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
        DoManualDisconnectInternal();

        return true;
    }

    protected override void DoManualDisconnectInternal()
    {
        // The pending flag is cleared before the shared teardown so the manager never ends up both
        // disconnected and still pending.
        OnSetPendingDisconnect.Invoke(false);
        base.DoManualDisconnectInternal();
    }






    /// <summary>
    /// Response to CancelPendingDisconnect. 
    /// </summary>
    public override bool CancelPendingDisconnect()
    {
        // Cancelling always returns to the connected state, whatever led here.
        OnChangeState.Invoke(_manager.connectedState);
        return true;
    }

}
