using UnityEngine;

/// <summary>
/// Player list sync for one game mode: swaps last modified times, then sends, waits or deletes so
/// both devices end with the same players.
/// </summary>
public abstract class ReconstructionState_SyncPlayerData : ReconstructionState
{
	protected GameMode _gameMode;
	private ScreenFlowStateReconstructionPopup.ReconstructionCommonSyncTracker _syncTracker;
	
	////Sibling abstracts - Get sibling specific data, and call sibling-specific network calls
	//Read-only values
	protected abstract GameMode GetGameMode();
	protected abstract System.DateTime GetGameModeGroupDataTimeCode();
	protected abstract bool GetGameModeShouldReconstruct();
	
	//Write values
	protected abstract void SetGameModeShouldNotReconstruct();
	protected abstract bool ShouldDeletePlayerData();

	protected abstract void ProceedToNextState();
	
	public ReconstructionState_SyncPlayerData(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{
		_gameMode = GetGameMode();
		_syncTracker = reconstructionPopup.GetSyncTracker(_gameMode);
	}
	
	public override void Enter()
	{
		// Sent before checking, so both sides can compare even if one arrives late.
		SendGroupLastModifiedTime();
        // Done before player data may be sent.
        ImageCompressionHelper.Singleton().DestroyLargeFileChunker();

		//Send Group last modified time, compare it, and then take further steps as necessary
		if (_syncTracker.receivedOtherDeviceGroupLastTimeModified)
		{
			CompareGroupModifiedTimes();
		}
		else
		{
			_syncTracker.OnOtherDeviceGroupLastTimeModifiedReceived += HandleOtherDeviceGroupLastTimeModifiedReceived;
		}
		
		base.Enter();
	}
	
	public override void Exit()
	{
		_syncTracker.OnOtherDeviceGroupLastTimeModifiedReceived -= HandleOtherDeviceGroupLastTimeModifiedReceived;
		
		//Case of Delete Player by other device CAN cause will cause these calls to be made if left in on Exit, regardless of if we are in the middle of them, so we clear those here
		_syncTracker.OnPlayerDataReceived -= ProceedToNextState;
		_syncTracker.OnPlayerDataReceivedByOtherDevice -= ProceedToNextState;
		base.Exit();
	}
	
	protected void SendGroupLastModifiedTime()
	{
		SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendGroupLastTimeModifiedBinary(_gameMode, PlayerDataManager.Singleton().GetLastModifiedSelfiesTime(_gameMode).ToBinary());
	}
	
	protected void HandleOtherDeviceGroupLastTimeModifiedReceived()
	{
		CompareGroupModifiedTimes();
	}
	
	
	//If our device won't reconstruct this game mode, we should still respect the comparison by potentially deleting data or resending Player Data
	protected void CompareGroupModifiedTimes()
	{
		if (GetGameModeShouldReconstruct())
		{
			StartReconstructionGroupSync();
		}
		else
		{
			StartNonReconstructionGroupSync();
		}
	}
	
	protected void StartReconstructionGroupSync()
	{
		System.DateTime myDataTimeCode = GetGameModeGroupDataTimeCode();
		
		// Fresh means the group time equals the time code saved at reconstruction. Example: saved
		// time T and mine still T means fresh; theirs at T+1s means stale.
		bool isMyDataFresh = PlayerDataManager.Singleton().GetLastModifiedSelfiesTime(_gameMode) == myDataTimeCode;
		bool isTheirDataFresh = _syncTracker.otherDeviceGroupLastTimeModified == myDataTimeCode;
		
		if (isMyDataFresh && isTheirDataFresh)
		{
			//both are fresh
			ProceedToNextState();
		}
		else if (isMyDataFresh && !isTheirDataFresh)
		{
			SendPlayerData();
		}
		else if (!isMyDataFresh && isTheirDataFresh)
		{
			// Only they are fresh, so we wait for their player data.
			WaitForAllPlayerDataReceived();
		}
		else
		{
			//Since no one has data to reconstruct, we set both as should not reconstruct, and do a standard group sync
			SetGameModeShouldNotReconstruct();
			// Falls back to plain newest-wins syncing.
			StartNonReconstructionGroupSync();
		}
	}
	
	protected void StartNonReconstructionGroupSync()
	{
		//If we shouldn't reconstruct, delete any of our own lingering data
		if (ShouldDeletePlayerData())
		{
			DeleteLocalPlayerData();
			ProceedToNextState();
		}
		//Otherwise, send our group data if ours is fresher, or wait for theirs if it is fresher
		else if (PlayerDataManager.Singleton().GetLastModifiedSelfiesTime(_gameMode) == _syncTracker.otherDeviceGroupLastTimeModified)
		{
			ProceedToNextState();
		}
		else if (PlayerDataManager.Singleton().GetLastModifiedSelfiesTime(_gameMode) > _syncTracker.otherDeviceGroupLastTimeModified)
		{
			SendPlayerData();
		}
		else
		{
			WaitForAllPlayerDataReceived();
		}
	}
	
		
	protected void DeleteLocalPlayerData()
	{
		// Only this device's players: not a manual reset, and nothing is sent to the other device.
		PlayerDataManager.Singleton().ClearAllPlayers(_gameMode, manualResetWhileConnected: false, syncOverNetwork: false);
	}
	
	protected void SendPlayerData()
	{
		PlayerDataManager.Singleton().BeginSendingPlayerData(_gameMode);
		
		// The ack may already have arrived; then we move on at once instead of waiting.
		if (_syncTracker.playerDataReceivedByOtherDevice)
		{
			ProceedToNextState();
		}
		else
		{
			_syncTracker.OnPlayerDataReceivedByOtherDevice += ProceedToNextState;
		}
	}
	
	protected void WaitForAllPlayerDataReceived()
	{
		if (_syncTracker.receivedPlayerData)
		{
			ProceedToNextState();
		}
		else
		{
			_syncTracker.OnPlayerDataReceived += ProceedToNextState;
		}
	}
}
