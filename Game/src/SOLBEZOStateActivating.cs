/*
 * Activates a connection type in two frame-counted phases. The factory picks the subclass and
 * keeps the configured helper prefabs that rely on the manager's connection type. ActiveUpdate
 * first waits at least 9 frames, and for the needed network to be enabled, before spawning
 * helpers. It then waits 6 more frames before requesting the active state. Matchmaking asked for
 * meanwhile is only queued, and TransitionToNextState keeps a queued state only if the active
 * state can continue into it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public abstract class SOLBEZOStateActivating : SOLBEZOState
{
	/// <summary>
	/// InstantiateState fills this once, with the configured prefabs whose reliant connection types
	/// include the manager's type.
	/// </summary>
	protected List<IGCNHelperMonoBehaviour> _networkingHelperPrefabs;
	
	public Action<IGCNHelperMonoBehaviour> OnHelperSpawned = (IGCNHelperMonoBehaviour a)=>{};
	
	protected bool _helpersSpawned;
	protected int _framesSinceActivationStarted;
	/// <summary>
	/// Frames to wait after Enter before helpers may spawn. HELPER_SPAWNED_FRAME_GOAL counts the
	/// frames after spawning before the state moves on.
	/// </summary>
	const int ACTIVATION_FRAME_GOAL = 9;
	
	protected int _framesSinceHelpersSpawned;
	const int HELPER_SPAWNED_FRAME_GOAL = 6;

	protected SOLBEZOStateActivating() : base()
	{
	}
	
	public static SOLBEZOStateActivating InstantiateState(SOLBEZOManager manager)
	{
		SOLBEZOStateActivating ret = null;
		
		// Any connection type without a case logs an error, and the factory returns null without
		// setting anything up.
		switch(manager.connectionType)
		{
        case SOLBEZOConnectionType.Airplay:
            ret = new SOLBEZOStateActivating_Airplay();
            break;
		case SOLBEZOConnectionType.Cast:
			ret = new SOLBEZOStateActivating_Cast();
			break;
		case SOLBEZOConnectionType.MultiPeer:
			ret = new SOLBEZOStateActivating_MultiPeer();
			break;
		case SOLBEZOConnectionType.PUN:
			ret = new SOLBEZOStateActivating_PUN();
			break;
		default:
			ret = null;
			LogUnsupportedInstantiationTypeError(manager.connectionType);
			break;
		}
		
		if(ret != null)
		{
			ret._manager = manager;
			
			ret._networkingHelperPrefabs = new List<IGCNHelperMonoBehaviour>();
			
			for(int i=0; i<SOLBEZOConfig.Singleton().helperMonoBehaviourPrefabs.Count; i++)
			{
				// The cast throws if a configured prefab does not implement
				// IGCNHelperMonoBehaviour. Prefabs for other connection types are skipped.
				IGCNHelperMonoBehaviour networkingHelper = (IGCNHelperMonoBehaviour)SOLBEZOConfig.Singleton().helperMonoBehaviourPrefabs[i];
				if(networkingHelper.GetReliantConnectionTypes().Contains(ret._manager.connectionType))
				{
					ret._networkingHelperPrefabs.Add(networkingHelper);
				}
			}
		}
		
		return ret;
	}

	public override void Enter()
	{
		base.Enter();

		// Reset on every entry, so re-entering activation waits the full frame counts again.
		_helpersSpawned = false;
		
		_framesSinceActivationStarted = 0;
		_framesSinceHelpersSpawned = 0;
	}

	protected virtual void SpawnNeededHelpers()
	{
		//LET ANY HELPER ALREADY SPAWNED KNOW THAT THE CONNECTION TYPE IN ITS RELIANCE MANAGER MUST CLOSE AS NEED BE
		for(int i=0; i<SOLBEZO.activeHelpers.Count; i++)
		{
			// Helpers that are already running and rely on this connection type are registered
			// with it again rather than duplicated.
			if(SOLBEZO.activeHelpers[i].GetReliantConnectionTypes().Contains(_manager.connectionType))
			{
				SOLBEZO.activeHelpers[i].GetRelianceManager().Register(_manager.connectionType);
			}
		}

		for(int i=0; i<_networkingHelperPrefabs.Count; i++)
		{
			// NEW ONES ARE CREATED HERE
			if(!_networkingHelperPrefabs[i].AlreadySpawned() && _networkingHelperPrefabs[i].GetReliantConnectionTypes().Contains(_manager.connectionType))
			{
				// The helper is read from the new instance's components, so registration and
				// OnHelperSpawned act on the copy, not on the prefab.
				GameObject networkingHelperGO = GameObject.Instantiate(_networkingHelperPrefabs[i].GetMonoBehaviour().gameObject);
				IGCNHelperMonoBehaviour networkingHelper = networkingHelperGO.GetComponent<IGCNHelperMonoBehaviour>();
				networkingHelper.GetRelianceManager().Register(_manager.connectionType);
				OnHelperSpawned(networkingHelper);
			}
		}
		
		_helpersSpawned = true;
	}

	protected bool WaitedForActivationStartedFrameGoal()
	{
		return _framesSinceActivationStarted >= ACTIVATION_FRAME_GOAL;
	}

	protected bool WaitedForPostSpawnHelpersFrameGoal()
	{
		return _framesSinceHelpersSpawned >= HELPER_SPAWNED_FRAME_GOAL;
	}

	public override void ActiveUpdate(float deltaTime)
	{
		base.ActiveUpdate(deltaTime);
		
		// Example with the network enabled throughout: the 9th call spawns the helpers, and the
		// 15th call requests the active state. While the network is off, phase one keeps counting
		// and spawns on the first call that finds it enabled.
		if(!_helpersSpawned)
		{
			_framesSinceActivationStarted++;
			
			if(WaitedForActivationStartedFrameGoal() && NeededNetworkTypeEnabled())
			{
				SpawnNeededHelpers();
			}
		}
		else
		{
			_framesSinceHelpersSpawned++;
			
			if(WaitedForPostSpawnHelpersFrameGoal())
			{
				TransitionToNextState();
			}
		}
	}

	protected void TransitionToNextState()
	{
		// Only null, active, matchmaking, initializing-lobby and connecting-to-lobby may stay
		// queued. Anything else is logged and cleared, and the active state is requested either
		// way.
		if(_manager.queuedState != null && _manager.queuedState != _manager.activeState && _manager.queuedState != _manager.matchmakingState && _manager.queuedState != _manager.initializingLobbyState && _manager.queuedState != _manager.connectingToLobbyState)
		{
			Debug.LogError(_manager.queuedState.GetType().ToString() + " is not a supported queued state to come from SOLBEZOStateInitializing into!");
			
			OnSetQueuedState.Invoke(null);
		}
		
		OnChangeState.Invoke(_manager.activeState);
	}

	protected abstract bool NeededNetworkTypeEnabled();

	/// <summary>
	/// Matchmaking is queued rather than entered, so SOLBEZOStateActive.Enter picks it up once
	/// activation finishes.
	/// </summary>
	public override bool StartMatchmaking()
	{
		OnSetQueuedState.Invoke(_manager.matchmakingState);
		
		return true;
	}

	public override bool StopMatchmaking()
	{
		if(_manager.queuedState == _manager.matchmakingState)
		{
			OnSetQueuedState.Invoke(null);
			
			DoStopMatchmakingInternal();
			
			return true;
		}
		else
		{
			Debug.LogError("Matchmaking state was not already queued");
			
			return false;
		}
	}
	
	public override bool Activate()
	{
		Debug.Log("Already in " + GetType().ToString() + ". No need to call Activate again right now.");
		
		return true;
	}

	protected override void FailOut()
	{
		Debug.LogError("There's no way to fail out of " + GetType().ToString());
	}
}
