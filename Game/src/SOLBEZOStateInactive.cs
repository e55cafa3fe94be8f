/// <summary>
/// Resting state for every connection type, created per type by InstantiateState. On Enter, a
/// queued state other than deactivating or inactive triggers a move to activating, while those two
/// are rejected with an error and the queue is cleared. StartMatchmaking queues matchmaking and
/// activates at once. StopMatchmaking always returns true, only logging when matchmaking was not
/// queued.
/// </summary>
public abstract class SOLBEZOStateInactive : SOLBEZOState
{
    public static SOLBEZOStateInactive InstantiateState(SOLBEZOManager manager)
    {
    	SOLBEZOStateInactive newState;
    	switch (manager.connectionType)
	    {
		    case SOLBEZOConnectionType.Airplay:
		    	newState = new SOLBEZOStateInactive_Airplay();
		        break;
			case SOLBEZOConnectionType.Cast:
		    	newState = new SOLBEZOStateInactive_Cast();
		        break;
		    case SOLBEZOConnectionType.MultiPeer:
		        newState = new SOLBEZOStateInactive_MultiPeer();
		        break;
		    case SOLBEZOConnectionType.PUN:
				newState = new SOLBEZOStateInactive_PUN();
		        break;
			default:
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
    	base.Enter();
    	
		// A request queued while deactivating, such as StartMatchmaking, resumes from here by
		// going on to activating.
		if (_manager.queuedState != null)
		{
			if (_manager.queuedState == _manager.deactivatingState ||
				_manager.queuedState == _manager.inactiveState)
			{
				UnityEngine.Debug.LogError(_manager.queuedState.GetType() + " should not be queued when you enter SOLBEZOStateInactive!");
				OnSetQueuedState.Invoke(null);
			}
			else
			{
				OnChangeState.Invoke(_manager.activatingState);
			}
		}
    }
    
    
    public override bool StartMatchmaking()
	{
		OnSetQueuedState.Invoke(_manager.matchmakingState);
		// Matchmaking is queued before activating so it is already recorded when the state moves
		// to activating.
		Activate();
		return true;
	}
	
	
	public override bool StopMatchmaking()
	{
		if (_manager.queuedState == _manager.matchmakingState)
		{
			OnSetQueuedState.Invoke(null);
			DoStopMatchmakingInternal();
			return true;
		}
		else
		{
			UnityEngine.Debug.Log("Matchmaking state was not already queued");
			return true;
		}
	}
    
    
    protected override void FailOut()
    {
    	// Failing has no meaning here, so FailOut only logs.
    	UnityEngine.Debug.LogError("There's no way to fail out of " + GetType());
    }
    
    
    public override bool Activate()
    {
		OnChangeState.Invoke(_manager.activatingState);
		
		return true;
	}
}
