/// <summary>
/// Supplies the competitive-mode pieces to the shared game-mode sync. My data is valid when the
/// manager says it can reconstruct. Theirs is valid only with a screen other than None and
/// freshData false. When both are valid, the later last-modified time wins, and equal times are a
/// tie. No Game ID action is set here, and the machine then moves to the casual player-data sync.
/// </summary>
public class ReconstructionState_SyncCompetitiveModeData : ReconstructionState_SyncGameModeData
{
	public ReconstructionState_SyncCompetitiveModeData(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		
	}
	
	protected override GameMode GetGameMode()
	{
		return GameMode.Competitive;
	}
	
	protected override void SendGameModeData()
	{
		SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendCompetitiveReconstructionData(
			CompetitiveModeManager.Singleton().GetNetworkSendableCompetitiveModeData());
	}
	
	protected override bool MyDeviceShouldUseItsGameModeData()
	{
		return CompetitiveModeManager.Singleton().ValidForReconstruction();
	}
	
	protected override bool OtherDeviceShouldUseItsGameModeData()
	{
		// For example, a set screen with freshData true still counts as invalid.
		return _reconstructionPopup.otherDeviceCompetitiveModeData.competitiveModeScreen != CompetitiveModeScreen.None &&
		       !_reconstructionPopup.otherDeviceCompetitiveModeData.freshData;
	}
	
	protected override SOLBEZODeviceRole GetMyGameModeDataDeviceRole()
	{
		return CompetitiveModeManager.Singleton().GetCachedDeviceRole();
	}
	
	protected override SOLBEZODeviceRole GetTheirGameModeDataDeviceRole()
	{
		return _reconstructionPopup.otherDeviceCompetitiveModeData.deviceRole;
	}
	
	protected override DominantGameModeData GetDominantGameModeData()
	{
		bool myDataValid = MyDeviceShouldUseItsGameModeData();
		bool otherDataValid = OtherDeviceShouldUseItsGameModeData();
		
		//Competitive mode data needs DateTime comparisson
		System.DateTime myLastModifiedTime = CompetitiveModeManager.Singleton().GetLastTimeDataModified();
		System.DateTime otherLastModifiedTime = _reconstructionPopup.otherDeviceCompetitiveModeData.lastTimeDataModified;
		
		if (myDataValid && otherDataValid)
		{
			// The later modification wins; one tick later on my side makes mine dominant.
			if (myLastModifiedTime > otherLastModifiedTime)
			{
				return DominantGameModeData.MyDeviceIsDominant;
			}
			else if (myLastModifiedTime < otherLastModifiedTime)
			{
				return DominantGameModeData.TheirDeviceIsDominant;
			}
			else
			{
				return DominantGameModeData.TiedForDominance;
			}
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
		// The other device's whole competitive data replaces the local copy.
		CompetitiveModeManager.Singleton().OverrideCompetitiveModeData(_reconstructionPopup.otherDeviceCompetitiveModeData);
	}
	
	protected override void SetGameModeDataDeviceRoleAndTargetID(SOLBEZODeviceRole deviceRole, string targetDeviceID)
	{
		CompetitiveModeManager.Singleton().SetDeviceRoleAndTargetDeviceID(deviceRole, targetDeviceID);
	}
	
	protected override void ClearMyGameModeData(SOLBEZODeviceRole myDeviceRole)
	{
		// Unlike the casual step, the role argument is not used and the Game ID action is left
		// unchanged.
		CompetitiveModeManager.Singleton().ResetCompetitiveModeData(false);
	}

	/// <summary>
	/// Competitive mode keeps no separate flag here; Finalize checks ValidForReconstruction
	/// together with GetUnexpectedDisconnect.
	/// </summary>
	protected override void SetShouldReconstructTrue()
	{
		//No Should Reconstruct for Competitive Mode here.
	}
	
	protected override void NextState()
	{
		ChangeState(new ReconstructionState_SyncPlayerData_Casual(_reconstructionPopup));
	}
}
