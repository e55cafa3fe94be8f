using UnityEngine;


/// <summary>
/// Lets game logic rebuild its state after a reconnect; it stays in this state only if
/// ReconstructionNeeded is called during the OnReconstructionStarted callback.
/// </summary>
public abstract class SOLBEZOStateReconstructing
    : SOLBEZOState
{
    protected SOLBEZODisconnectionDetector _disconnectionDetector;
    protected bool _reconstructionNeeded;
    /// <summary>
    /// Singleton only returns this field; nothing shown here assigns it.
    /// </summary>
    protected static SOLBEZOStateReconstructing _singleton;






    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    protected SOLBEZOStateReconstructing() { }






    /// <summary>
    /// Subclasses MUST impliment a SUBCLASS instantiator method, otherwise they will default back
    /// to this super-class and things will break!
    /// </summary>
    public new static SOLBEZOStateReconstructing InstantiateState(SOLBEZOManager manager)
    {
        SOLBEZOStateReconstructing tmpRetVal;

        switch (manager.connectionType)
        {
            case SOLBEZOConnectionType.Airplay:
                tmpRetVal = new SOLBEZOStateReconstructing_Airplay();
                break;
            case SOLBEZOConnectionType.Cast:
                tmpRetVal = new SOLBEZOStateReconstructing_Cast();
                break;
            case SOLBEZOConnectionType.MultiPeer:
                tmpRetVal = new SOLBEZOStateReconstructing_MultiPeer();
                break;
            case SOLBEZOConnectionType.PUN:
                tmpRetVal = new SOLBEZOStateReconstructing_PUN();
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

        if (_manager.selectedDeviceOption == null)
        {
            Debug.LogError("Started Reconstructing without having a selectedDeviceOption set.");
        }
        else if (_manager.initiatedConnection == null)
        {
            Debug.LogError("Started Reconstructing without having initiatedConnection set.");
        }
        else
        {
            // Reset before raising the event so a flag left over from an earlier run cannot keep
            // this state open.
            _reconstructionNeeded = false;

            //game developer should get a notice that we need to reconstruct the game, and should immediately tell us
            //if reconstruction is required. if we don't hear immediately, then assume everything is fine, and move state to Connected.
            SOLBEZO.OnReconstructionStarted(_manager.selectedDeviceOption, _manager.initiatedConnection ?? false);

            // TryEarlyExit reads the flag set synchronously by ReconstructionNeeded inside the
            // event above; a request made later is too late, and the state has already moved to
            // Connected.
            if (TryEarlyExit() == false)
            {
                // Start to monitor for disconnect
                _disconnectionDetector = new SOLBEZODisconnectionDetector(_manager.selectedDeviceOption.connectionType);
                _disconnectionDetector.OnDisconnected += FailOut;
            }
        }
    }

    /// <summary>
    /// Returns true after moving to Connected when no reconstruction was requested, so the caller
    /// must not start the detector in that case.
    /// </summary>
    protected bool TryEarlyExit()
    {
        if (!_reconstructionNeeded)
        {
            Debug.LogWarning("No immediate response stating that game logic wishes to perform reconstruction. Proceeding to Connected State with recommended device role!");
            OnSetDeviceRole.Invoke(null); // leaving this param null on purpose, so whatever device configuration was made at an earlier state will be used
            EnterConnectedState();
            return true;
        }
        return false;
    }






    /// <summary>
    /// Override this method to remove listeners, stop any services look at 
    /// </summary>
    public override void Exit()
    {
        // Stop monitoring client/server for disconnect
        if (_disconnectionDetector != null)
        {
            _disconnectionDetector.OnDisconnected -= FailOut;
            _disconnectionDetector.Cleanup();
            _disconnectionDetector = null;
        }

        // Cleared on exit so the next entry starts from "not needed".
        _reconstructionNeeded = false;

        // Run super-class functionality after new code as references will be nulled by it
        base.Exit();
    }






    /// <summary>
    /// Response to ReconstructionNeeded. 
    /// </summary>
    public override bool ReconstructionNeeded()
    {
        // Only has effect if called while OnReconstructionStarted is still running in Enter.
        _reconstructionNeeded = true;
        return true;
    }

    /// <summary>
    /// Response to ReconstructionComplete. 
    /// </summary>
    public override bool ReconstructionComplete(SOLBEZODeviceRole selectedDeviceRole)
    {
        OnSetDeviceRole.Invoke(selectedDeviceRole);

        EnterConnectedState();

        return true;
    }

    protected void EnterConnectedState()
    {
        OnChangeState.Invoke(_manager.connectedState);
    }






    /// <summary>
    /// The order matters: report the failure, clean up, then queue matchmaking before changing to
    /// deactivating so deactivation hands off to matchmaking.
    /// </summary>
    protected override void FailOut()
    {
        SOLBEZO.OnReconstructionFailure();

        OnNeedDisconnectCleanup(_manager);

        // While reconnecting, the selected device and initiator flag are kept so matchmaking can
        // look for the same device again.
        if (_manager.reconnecting == false)
        {
            OnSetSelectedDeviceOption.Invoke(null);
            OnSetInitiatedConnection.Invoke(null);
        }

        OnSetQueuedState.Invoke(_manager.matchmakingState);
        OnChangeState.Invoke(_manager.deactivatingState);
    }






    /// <summary>
    /// Response to ManualDisconnect. 
    /// </summary>
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
        DoManualDisconnectInternal();

        return true;
    }






    public static SOLBEZOStateReconstructing Singleton()
    {
        return _singleton;
    }

}
