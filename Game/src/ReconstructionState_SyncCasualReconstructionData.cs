/// <summary>
/// Supplies the casual-mode pieces to the shared game-mode sync in
/// ReconstructionState_SyncGameModeData: what to send, when each side's data is valid, which role
/// each side recorded and how to write the result. A side's data is valid when its reconstruction
/// screen is not None, and with no timestamp check two valid sides are always a tie. Adopting the
/// other device's data also sets the popup's Game ID action to UseTheirGameID, which Finalize reads
/// to choose the Game ID and connection ID. Afterwards the machine moves to the competitive-mode
/// sync.
/// </summary>
public class ReconstructionState_SyncCasualReconstructionData : ReconstructionState_SyncGameModeData
{
	public ReconstructionState_SyncCasualReconstructionData(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		
	}
	
	protected override GameMode GetGameMode()
	{
		return GameMode.Casual;
	}
	
	protected override void SendGameModeData()
	{
		// With logging on, the sendable data is fetched and logged separately, so
		// GetNetworkSendableData runs twice.
		if (DebugConfig.Singleton().GetLogReconstructionStateMachine())
		{
			CasualModeReconstructionData.NetworkStruct networkStruct = CasualModeReconstructionManager.Singleton().GetNetworkSendableData();
			CasualModeReconstructionData data = new CasualModeReconstructionData(networkStruct);
			data.LogAsReadableString("Sending: ");
		}

		// Pass info and unlocked packs are synced before the reconstruction data message.
		PassManager.Singleton().SyncPassInfoToOtherDevice();
		PackAvailabilityManager.Singleton().SyncUnlockedPacksToOtherDevice();
		// A new unique connection ID is generated on each send, and the banner decision is
		// computed from the other device's product type.
		SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendCasualReconstructionData(
			CasualModeReconstructionManager.Singleton().GetNetworkSendableData(),
			_reconstructionPopup.initiatedConnection,
			_reconstructionPopup.myCachedGameID,
			_reconstructionPopup.myCachedGameIDIsFresh,
			ConnectionIDManager.Singleton().GenerateUniqueConnectionID(),
			VersusHelpers.DetermineShouldShowWeltafenBanner(_reconstructionPopup.otherDevice.productType));
	}
	
	protected override bool MyDeviceShouldUseItsGameModeData()
	{
		return !(CasualModeReconstructionManager.Singleton().GetReconstructionScreen() == CasualModeReconstructionScreen.None);
	}
	
	protected override bool OtherDeviceShouldUseItsGameModeData()
	{
		return !(_reconstructionPopup.otherDeviceCasualReconstructionData.reconstructionScreen == CasualModeReconstructionScreen.None);
	}
	
	protected override SOLBEZODeviceRole GetMyGameModeDataDeviceRole()
	{
		return CasualModeReconstructionManager.Singleton().GetDeviceRole();
	}
	
	protected override SOLBEZODeviceRole GetTheirGameModeDataDeviceRole()
	{
		return _reconstructionPopup.otherDeviceCasualReconstructionData.deviceRole;
	}
	
	/// <summary>
	/// Truth table only; for example, my screen None and theirs set gives TheirDeviceIsDominant.
	/// </summary>
	protected override DominantGameModeData GetDominantGameModeData()
	{
		bool myDataValid = MyDeviceShouldUseItsGameModeData();
		bool otherDataValid = OtherDeviceShouldUseItsGameModeData();
		
		if (myDataValid && otherDataValid)
		{
			return DominantGameModeData.TiedForDominance;
		}
		else if (!myDataValid && otherDataValid)
		{
			return DominantGameModeData.TheirDeviceIsDominant;
		}
		else if (myDataValid && !otherDataValid)
		{
			return DominantGameModeData.MyDeviceIsDominant;
		}
		else
		{
			return DominantGameModeData.NeitherIsValid;
		}
	}
	
	protected override void CopyOtherDeviceGameModeData()
	{
		// The flag is forced true after copying, whatever the copied data holds.
		CasualModeReconstructionManager.Singleton().SetData(_reconstructionPopup.otherDeviceCasualReconstructionData);
		CasualModeReconstructionManager.Singleton().SetShouldReconstruct(true);
		_reconstructionPopup.SetGameIDAction(ScreenFlowStateReconstructionPopup.GameIDAction.UseTheirGameID);
	}
	protected override void SetGameModeDataDeviceRoleAndTargetID(SOLBEZODeviceRole deviceRole, string targetDeviceID)
	{
		CasualModeReconstructionManager.Singleton().SetDeviceRole(deviceRole);
		CasualModeReconstructionManager.Singleton().SetTargetDeviceID(_reconstructionPopup.otherDevice.deviceID);
	}
	protected override void ClearMyGameModeData(SOLBEZODeviceRole myDeviceRole)
	{
		// Only the flag is cleared here; Finalize resets the casual data itself when the flag is
		// false. An input device is also told to use the other device's Game ID.
		CasualModeReconstructionManager.Singleton().SetShouldReconstruct(false);
		
		//If we are the input device, use the other device's Game ID
		if(myDeviceRole == SOLBEZODeviceRole.Input)_reconstructionPopup.SetGameIDAction(ScreenFlowStateReconstructionPopup.GameIDAction.UseTheirGameID);
	}
	
	protected override void SetShouldReconstructTrue()
	{
		CasualModeReconstructionManager.Singleton().SetShouldReconstruct(true);
	}
	
	protected override void NextState()
	{
		// Casual sync always comes before competitive sync.
		ChangeState(new ReconstructionState_SyncCompetitiveModeData(_reconstructionPopup));
	}
}
