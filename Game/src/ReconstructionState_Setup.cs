/*
 * Waits ten Update calls, then checks whether the network layer is active, or subscribes to its
 * spawn event if not. Once a layer exists, a missing secondary-display layer leads to
 * AppVersionCheck, and a present one skips straight to Finalize. Enter also resets the networked
 * conflict locks.
 */
using UnityEngine;

public class ReconstructionState_Setup : ReconstructionState
{
	/// <summary>
	/// Counts Update calls since this state was created, starting from 0.
	/// </summary>
	protected int _framesWaited;
	protected int _framesToWaitBeforeChecking = 10;
	
	
	public ReconstructionState_Setup(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		
	}
	
	public override void Enter()
	{
		base.Enter();
        NetworkedConflictHelper.ResetLocks();
	}
	
	public override void Exit()
	{
		SOLBEZONetworkLayer.OnNetworkLayerSpawned -= HandleNetworkLayerSpawned;
		base.Exit();
	}
	
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		_framesWaited += 1;
		// Equality, not >=, so the check runs exactly once, on the 10th call; if the layer is not
		// active then, only the spawn event can continue the flow.
		if (_framesWaited == _framesToWaitBeforeChecking)
		{
			CheckIfWeCanProceed();
		}
	}
	
	protected void CheckIfWeCanProceed()
	{
		if (SOLBEZO.IsNetworkLayerActive())
		{
			ProceedBasedOnConnectionType();
		}
		else
		{
			SOLBEZONetworkLayer.OnNetworkLayerSpawned += HandleNetworkLayerSpawned;
		}
	}
	
	protected void HandleNetworkLayerSpawned(SOLBEZONetworkLayer networkLayer)
	{
		ProceedBasedOnConnectionType();
	}
	
	protected void ProceedBasedOnConnectionType()
	{
		// A secondary layer means both screens run on this device, so the version and data
		// exchange is skipped.
		if (SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary) == null)
		{
			ProceedToAppVersionCheck();
		}
		else
		{
			ProceedToFinalize();
		}
	}
	
	protected void ProceedToAppVersionCheck()
	{
		ChangeState(new ReconstructionState_AppVersionCheck(_reconstructionPopup));
	}
	
	protected void ProceedToFinalize()
	{
		ChangeState(new ReconstructionState_Finalize(_reconstructionPopup));
	}
}
