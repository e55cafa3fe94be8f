/*
 * Sends this device's compatibility version over the primary network layer, then compares it with
 * the other device's version. If the popup already holds the other version, the comparison runs at
 * once; otherwise it runs when the popup raises its version-received event. Matching versions move
 * the machine to SyncDeviceInfo. A mismatch is handed to the popup and requests no state change.
 * Exit always unsubscribes, so a version arriving after the state is left cannot start a
 * comparison.
 */
using UnityEngine;

public class ReconstructionState_AppVersionCheck: ReconstructionState
{
	public ReconstructionState_AppVersionCheck(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		
	}
	
	public override void Enter()
	{
		//Send my app version
		SOLBEZONetworkLayer.Doubleton(myDisplayType: SOLBEZODisplayType.Primary).SOLBEZOCallSendAppVersion(_reconstructionPopup.myCompatibilityVersion);
        
		//Check if we have the other device's app version already
		if(_reconstructionPopup.otherDeviceCompatibilityVersion != null && _reconstructionPopup.otherDeviceCompatibilityVersion != string.Empty)
		{
			// A null or empty cached value counts as not yet received.
			ReconstructionStateDebug("We already have other device's app version cached");
			CompareAppVersions();
		}
		//if we dont, wait for it
		else
		{
			_reconstructionPopup.OnOtherDeviceAppVersionReceived += HandleOtherDeviceAppVersionReceived;
		}
		
		// The entered message is logged only after any immediate comparison above has already run.
		base.Enter();
	}
	
	public override void Exit()
	{
		//Remove callback if it is not already unsubscribed
		_reconstructionPopup.OnOtherDeviceAppVersionReceived -= HandleOtherDeviceAppVersionReceived;
		base.Exit();
	}
	
	protected void HandleOtherDeviceAppVersionReceived()
	{
		ReconstructionStateDebug("We just received other device's app version");
		CompareAppVersions();
	}
	
	
	protected void CompareAppVersions()
	{
		// Plain string equality, so "1.2" and "1.2.0" count as different versions.
		if(_reconstructionPopup.myCompatibilityVersion == _reconstructionPopup.otherDeviceCompatibilityVersion)
		{
			ReconstructionStateDebug("WE ARE THE SAME APP VERSION!");
			ChangeState(new ReconstructionState_SyncDeviceInfo(_reconstructionPopup));
		}
		else
		{
			ReconstructionStateDebug("WE ARE DIFFERENT APP VERSION....!");
			_reconstructionPopup.MismatchedAppVersionsDetected();
		}
	}
}
