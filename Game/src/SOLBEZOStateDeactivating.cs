/*
 * Winds a connection down over a run of updates before returning to inactive. Enter starts a frame
 * count. Each ActiveUpdate increments it, and once DeactivationComplete holds it runs the
 * pre-cleanup hook, releases helpers no connection type still relies on, runs the post-cleanup
 * hook, fires OnDeactivationComplete and changes to the inactive state. Matchmaking and activation
 * requests that arrive in the meantime are stored as the queued state and are not acted on here.
 */
using System;
using UnityEngine;

public class SOLBEZOStateDeactivating : SOLBEZOState
{
	/// <summary>
	/// Number of ActiveUpdate calls to wait before cleanup, unless a subclass overrides
	/// DeactivationComplete.
	/// </summary>
	private const int DEACTIVATION_FRAME_GOAL = 6;
	
	protected bool _deactivating;
	protected int _framesSinceDeactivationStarted;
	
	
	public Action<IGCNHelperMonoBehaviour> OnDestroyHelper = delegate { };
	public Action OnDeactivationComplete = delegate { };
	
	
	public static SOLBEZOStateDeactivating InstantiateState(SOLBEZOManager manager)
    {
    	SOLBEZOStateDeactivating newState;
    	switch (manager.connectionType)
	    {
		    case SOLBEZOConnectionType.Airplay:
		    	newState = new SOLBEZOStateDeactivating_Airplay();
		        break;
			case SOLBEZOConnectionType.Cast:
		    	newState = new SOLBEZOStateDeactivating_Cast();
		        break;
		    case SOLBEZOConnectionType.MultiPeer:
		        newState = new SOLBEZOStateDeactivating_MultiPeer();
		        break;
		    case SOLBEZOConnectionType.PUN:
				newState = new SOLBEZOStateDeactivating_PUN();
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
	
	
	protected virtual void PreDestructionCleanup()
	{}
    
    
    protected void DestroyUnneededHelpers()
    {
    	// Iterate backwards since it's a list we iterate over
    	for (int i = SOLBEZO.activeHelpers.Count - 1; i >= 0; i--)
		{
    		SOLBEZO.activeHelpers[i].GetRelianceManager().Deregister(_manager.connectionType);
    		if (SOLBEZO.activeHelpers[i].GetRelianceManager().Empty())
    		{
				OnDestroyHelper(SOLBEZO.activeHelpers[i]);
    		}
		}
    }
	
	
	protected virtual void PostDestructionCleanup()
	{}
    
    
    public override void Enter()
    {
    	base.Enter();
    	
    	_framesSinceDeactivationStarted = 0;
    	
    	_deactivating = true;
    }
    
    
    public override void Exit()
    {
    	base.Exit();
    	
    	_deactivating = false;
    }
    
    
    protected virtual bool DeactivationComplete()
    {
    	// Example: Enter sets the count to 0 and ActiveUpdate increments it before checking, so
    	// the sixth ActiveUpdate after entry completes deactivation.
    	return _framesSinceDeactivationStarted >= DEACTIVATION_FRAME_GOAL;
    }
    
    
    public override void ActiveUpdate(float deltaTime)
    {
        base.ActiveUpdate (deltaTime);
        
        if (_deactivating)
        {
        	_framesSinceDeactivationStarted += 1;
			
        	if (DeactivationComplete())
        	{
				PreDestructionCleanup();
				DestroyUnneededHelpers();
				PostDestructionCleanup();
				
				OnDeactivationComplete();
        	
				OnChangeState.Invoke(_manager.inactiveState);
        	}
        }
    }
    
    
    public override bool StartMatchmaking()
	{
		OnSetQueuedState.Invoke(_manager.matchmakingState);
		return true;
	}
	
	
	public override bool StopMatchmaking()
	{
		// Only clears the queue when matchmaking is what is queued; otherwise it logs an error and
		// returns false, unlike the inactive state, which returns true.
		if (_manager.queuedState == _manager.matchmakingState)
		{
			OnSetQueuedState.Invoke(null);
			DoStopMatchmakingInternal();
			return true;
		}
		else
		{
			UnityEngine.Debug.LogError("Matchmaking state was not already queued");
			return false;
		}
	}
	
	
	public override bool Activate()
	{
		OnSetQueuedState.Invoke(_manager.activeState);
		return true;
	}
    
    
    public override bool Deactivate()
    {
    	// Deactivation is already under way, so only the shared manager variables are cleared.
    	ClearSharedManagerVariables();
    	return true;
    }
    
    
    protected override void FailOut()
    {
    	UnityEngine.Debug.LogError("There's no way to fail out of " + GetType());
    }
}
