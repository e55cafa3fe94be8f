/*
 * Shared behaviour of the connected phase for every connection type. InstantiateState picks the
 * subclass from the manager's connectionType and binds it to the manager. Enter clears the
 * reconnecting flag, records the connection type for crash reports, and starts a disconnection
 * detector whose OnDisconnected event routes to FailOut. FailOut clears the device role and moves
 * to the manager's unexpected-disconnect state. Exit resets the recorded connection type and
 * unsubscribes and cleans up the detector, so it cannot fire into a state that is no longer
 * active.
 */
using System;

public abstract class SOLBEZOStateConnected : SOLBEZOState
{
	protected SOLBEZODisconnectionDetector _disconnectionDetector;
	
	public Action<SOLBEZODiscoveredDeviceOption> OnDeviceOptionConnected = delegate { };
    
    
    public static SOLBEZOStateConnected InstantiateState(SOLBEZOManager manager)
    {
    	SOLBEZOStateConnected newState;
    	switch (manager.connectionType)
	    {
		    case SOLBEZOConnectionType.Airplay:
		    	newState = new SOLBEZOStateConnected_Airplay();
		        break;
			case SOLBEZOConnectionType.Cast:
		    	newState = new SOLBEZOStateConnected_Cast();
		        break;
		    case SOLBEZOConnectionType.MultiPeer:
		        newState = new SOLBEZOStateConnected_MultiPeer();
		        break;
		    case SOLBEZOConnectionType.PUN:
				newState = new SOLBEZOStateConnected_PUN();
		        break;
			default:
				// Unsupported connection types log an error and return null, so callers must
				// handle a null state.
				newState = null;
				LogUnsupportedInstantiationTypeError(manager.connectionType);
				break;
	    }
    	
    	if (newState != null)
    	{
    		newState._manager = manager;
    	}
    	
    	return newState;
    }
    
    
    public override void Enter()
    {
    	// Tell anything that wanted to know we are no longer in the midst of reconnecting anymore
    	OnSetReconnecting.Invoke(false);
    	
    	// Without a selected device option no detector is created, so nothing can trigger FailOut;
    	// only the error is logged before base.Enter still runs.
    	if (_manager.selectedDeviceOption != null)
        {
        	CrashlyticsManager.SetConnectionType(_manager.connectionType);
        	
			_disconnectionDetector = new SOLBEZODisconnectionDetector(_manager.selectedDeviceOption.connectionType);
			_disconnectionDetector.OnDisconnected += FailOut;
        	
			// When a disconnect was already pending on entry, only that flag is cleared and
			// OnDeviceOptionConnected is not fired, so listeners hear about a connection only when
			// it is fresh.
			if (_manager.pendingDisconnect)
			{
				OnSetPendingDisconnect.Invoke(false);
			}
			else
			{
				OnDeviceOptionConnected(_manager.selectedDeviceOption);
			}
        }
        else
        {
        	UnityEngine.Debug.LogError("Connected without having a selected device option set!");
        }

        base.Enter();
    }
    
    
    public override void Exit()
    {
    	CrashlyticsManager.SetConnectionType(SOLBEZOConnectionType.None);
    	
    	// Enter only creates the detector when a selected device option was set, so it may be
    	// missing here.
    	if (_disconnectionDetector != null)
    	{
    		_disconnectionDetector.OnDisconnected -= FailOut;
    		_disconnectionDetector.Cleanup();
    		_disconnectionDetector = null;
    	}
		
		base.Exit();
	}
    
    
    public override bool BeginPendingDisconnect()
    {
    	OnSetPendingDisconnect.Invoke(true);
    	
    	// The disconnect itself is left to the manager's pending-disconnect state; this method
    	// always reports success.
    	OnChangeState.Invoke(_manager.pendingDisconnectState);
		
		return true;
	}
    
    
    protected override void FailOut()
    {
    	// The device role is cleared before the state change, so the next state starts without a
    	// role.
    	OnSetDeviceRole.Invoke(null);
    	
    	OnChangeState.Invoke(_manager.unexpectedDisconnectState);
    }
    
    
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
    	DoManualDisconnectInternal();
    	return true;
    }
}
