using UnityEngine;

/// <summary>
/// Exchanges full device info; casual data sync starts only once the other device's info is here.
/// </summary>
public class ReconstructionState_SyncDeviceInfo : ReconstructionState
{
	public ReconstructionState_SyncDeviceInfo(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		
	}
	
	public override void Enter()
	{
		//Grab full device info in struct form and send it. full info triggers an ACK expectation from other device as well
		SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSyncReconstructionDeviceInfo(SOLBEZODiscoveredDeviceOption.DeviceInfoStruct.GenerateMyDeviceInfo());
		
		//Verify if we have it already...
		if (_reconstructionPopup.receivedOtherDeviceInfo)
		{
			ReconstructionStateDebug("We already have other device's full info");
			ProceedToNextState();
		}
		//if we dont, wait for it...
		else
		{
			_reconstructionPopup.OnOtherDeviceFullInfoReceived += HandleOtherDeviceFullInfoReceived;
		}
		
		
		base.Enter();
	}
	
	public override void Exit()
	{
		//Remove callback if it is not already unsubscribed
		_reconstructionPopup.OnOtherDeviceFullInfoReceived -= HandleOtherDeviceFullInfoReceived;
		base.Exit();
	}
	
	protected void HandleOtherDeviceFullInfoReceived()
	{
		ReconstructionStateDebug("We just received other device's full info");
		ProceedToNextState();
	}
	
	protected void ProceedToNextState()
	{
		ChangeState(new ReconstructionState_SyncCasualReconstructionData(_reconstructionPopup));
	}
}
