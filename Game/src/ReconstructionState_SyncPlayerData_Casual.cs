/*
 * Supplies the casual reads and writes to the shared player-data sync, which compares group
 * timestamps against the casual group data time code, and then moves on to the competitive
 * player-data sync.
 */
using UnityEngine;

public class ReconstructionState_SyncPlayerData_Casual : ReconstructionState_SyncPlayerData
{
	public ReconstructionState_SyncPlayerData_Casual(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{

	}
	
	protected override GameMode GetGameMode()
	{
		return GameMode.Casual;
	}
	
	protected override System.DateTime GetGameModeGroupDataTimeCode()
	{
		return CasualModeReconstructionManager.Singleton().GetGroupDataTimeCode();
	}
	
	protected override bool GetGameModeShouldReconstruct()
	{
		return CasualModeReconstructionManager.Singleton().ShouldReconstruct();
	}
	
	protected override void SetGameModeShouldNotReconstruct()
	{
		// Only the flag is cleared; the casual data stays in place.
		CasualModeReconstructionManager.Singleton().SetShouldReconstruct(false);
	}

	protected override void ProceedToNextState()
	{
		ChangeState(new ReconstructionState_SyncPlayerData_Competitive(_reconstructionPopup));
	}

	/// <summary>
	/// Always false, so when not reconstructing, casual player data is never deleted and is sent or
	/// awaited by timestamp instead.
	/// </summary>
	protected override bool ShouldDeletePlayerData()
	{
		return false;
	}
}
