/// <summary>
/// Shared compare logic for one game mode: send ours, wait for theirs, pick which record wins, set
/// roles, then move on.
/// </summary>
public abstract class ReconstructionState_SyncGameModeData : ReconstructionState
{
	protected GameMode _gameMode;
	private ScreenFlowStateReconstructionPopup.ReconstructionCommonSyncTracker _syncTracker;

	////Sibling abstracts - Get sibling specific data, and call sibling-specific network calls
	//Read-only values
	protected abstract GameMode GetGameMode();
	protected abstract void SendGameModeData();
	
	protected abstract bool MyDeviceShouldUseItsGameModeData();
	protected abstract bool OtherDeviceShouldUseItsGameModeData();
	protected abstract SOLBEZODeviceRole GetMyGameModeDataDeviceRole();
	protected abstract SOLBEZODeviceRole GetTheirGameModeDataDeviceRole();
	
	//Write Values values
	protected abstract DominantGameModeData GetDominantGameModeData();
	protected abstract void CopyOtherDeviceGameModeData();
	protected abstract void ClearMyGameModeData(SOLBEZODeviceRole myDeviceRole);
	protected abstract void SetShouldReconstructTrue();
	protected abstract void SetGameModeDataDeviceRoleAndTargetID(SOLBEZODeviceRole deviceRole, string targetDeviceID);
	
	protected abstract void NextState();
	

	public ReconstructionState_SyncGameModeData(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		// Virtual calls from the base constructor: subclass overrides must not rely on their own
		// fields, which are not set yet.
		_gameMode = GetGameMode();
		_syncTracker = reconstructionPopup.GetSyncTracker(_gameMode);
	}
	
	public override void Enter()
	{
		//Send my data
		SendGameModeData();
		
		//Verify if we have other device's data already
		if (_syncTracker.receivedOtherDeviceReconstructionData)
		{
			CompareGameModeData();
		}
		//if we dont, wait for it...
		else
		{
			_syncTracker.OnOtherDeviceReconstructionDataReceived += HandleOtherDeviceGameModeDataReceived;
		}

		base.Enter();
	}
	
	public override void Exit()
	{
		//Remove callback if it is not already unsubscribed
		_syncTracker.OnOtherDeviceReconstructionDataReceived -= HandleOtherDeviceGameModeDataReceived;
		base.Exit();
	}
	
	protected void HandleOtherDeviceGameModeDataReceived()
	{
		CompareGameModeData();
	}

	//Game Mode Comparison Logic
	protected void CompareGameModeData()
	{
		//Setup Devices
		SOLBEZODeviceRole deviceRoleToUse;
		SOLBEZODeviceRole otherDeviceRole;
		
		//Grab Comparision Result
		DominantGameModeData dominantGameModeData = GetDominantGameModeData();
		
		//Both Data are Valid
		if (dominantGameModeData == DominantGameModeData.TiedForDominance)
		{
			deviceRoleToUse = GetMyGameModeDataDeviceRole();
			otherDeviceRole = GetTheirGameModeDataDeviceRole();
			
			//Something is really wrong if we got both devices as being the same, but we'll take the suggested one if it ever reaches this step!
			if (deviceRoleToUse == otherDeviceRole)
			{
				UnityEngine.Debug.LogError("Both Devices have reconstruction Data saying that they are the same role: "+deviceRoleToUse);
				deviceRoleToUse = _reconstructionPopup.suggestedDeviceRole;
				otherDeviceRole = DeviceHelper.GetOtherDeviceRole(deviceRoleToUse);
			}
			
			//Cache their data in local data if I should be the input device
			if (deviceRoleToUse == SOLBEZODeviceRole.Input)
			{
				CopyOtherDeviceGameModeData();
			}
			
			//Ensure that we are set to Should Reconstruct (can be reverted during the next state)
			SetShouldReconstructTrue();
		}
		else if (dominantGameModeData == DominantGameModeData.TheirDeviceIsDominant)
		{
			otherDeviceRole = GetTheirGameModeDataDeviceRole();
			deviceRoleToUse = DeviceHelper.GetOtherDeviceRole(otherDeviceRole);
			
			//copy their data to my device
			CopyOtherDeviceGameModeData();
		}
		else if (dominantGameModeData == DominantGameModeData.MyDeviceIsDominant)
		{
			deviceRoleToUse = GetMyGameModeDataDeviceRole();
			otherDeviceRole = DeviceHelper.GetOtherDeviceRole(deviceRoleToUse);
			
			SetShouldReconstructTrue();
		}
		else //Neither Device is Valid
		{
			// With no valid data the suggested role is used and local data is cleared.
			deviceRoleToUse = _reconstructionPopup.suggestedDeviceRole;
			otherDeviceRole = DeviceHelper.GetOtherDeviceRole(deviceRoleToUse);

			//clear local data
			ClearMyGameModeData(deviceRoleToUse);
		}
		
		//Store That role with it's network ID
		SetGameModeDataDeviceRoleAndTargetID(deviceRoleToUse, _reconstructionPopup.otherDevice.deviceID);
		
		NextState();
	}

	protected enum DominantGameModeData
	{
		MyDeviceIsDominant,
		TheirDeviceIsDominant,
		TiedForDominance,
		NeitherIsValid
	};
}
