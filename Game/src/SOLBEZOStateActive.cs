/*
 * The active state reports that activation is complete on each Enter, then moves straight into any
 * supported queued state.
 */
using System;


public abstract class SOLBEZOStateActive : SOLBEZOState
{
	public Action OnActivationComplete = () => {};

	protected SOLBEZOStateActive() : base()
	{
	}
	
	public static SOLBEZOStateActive InstantiateState(SOLBEZOManager manager)
	{
		SOLBEZOStateActive ret = null;
		
		switch(manager.connectionType)
		{
        case SOLBEZOConnectionType.Airplay:
            ret = new SOLBEZOStateActive_Airplay();
            break;
		case SOLBEZOConnectionType.Cast:
			ret = new SOLBEZOStateActive_Cast();
			break;
		case SOLBEZOConnectionType.MultiPeer:
			ret = new SOLBEZOStateActive_MultiPeer();
			break;
		case SOLBEZOConnectionType.PUN:
			ret = new SOLBEZOStateActive_PUN();
			break;
		default:
			ret = null;
			LogUnsupportedInstantiationTypeError(manager.connectionType);
			break;
		}
		
		if(ret != null)
		{
			ret._manager = manager;
		}
		
		return ret;
	}

	public override void Enter()
	{
		base.Enter();
		
		OnActivationComplete();

		TryToEnterQueuedState();
	}

	protected virtual void TryToEnterQueuedState()
	{
		if(_manager.queuedState != null)
		{
			// Only matchmaking, initializing-lobby and connecting-to-lobby are followed. Any other
			// queued state is logged and cleared, and this state remains current.
			if(_manager.queuedState == _manager.matchmakingState || _manager.queuedState == _manager.initializingLobbyState || _manager.queuedState == _manager.connectingToLobbyState)
			{
				OnChangeState.Invoke(_manager.queuedState);
			}
			else
			{
				UnityEngine.Debug.LogError(_manager.queuedState.GetType().ToString() + " not supported as a queued state while entering SOLBEZOStateActive");
				
				OnSetQueuedState.Invoke(null);
			}
		}
	}

	public override bool StartMatchmaking()
	{
		// Unlike activation, this clears the reconnect flag and switches immediately instead of
		// queuing.
		OnSetReconnecting.Invoke(false);
		OnChangeState.Invoke(_manager.matchmakingState);
		
		return true;
	}
	
	protected override void FailOut()
	{
		// This state is queued before deactivation is requested.
		OnSetQueuedState.Invoke(_manager.activeState);
		OnChangeState.Invoke(_manager.deactivatingState);
	}
}
