/*
 * Supplies the competitive reads and writes to the shared player-data sync, using the time players
 * were last modified as the reference time code. Leaving this step pulls the external override
 * into the competitive manager and then moves to Finalize.
 */
using UnityEngine;

public class ReconstructionState_SyncPlayerData_Competitive : ReconstructionState_SyncPlayerData
{
	public ReconstructionState_SyncPlayerData_Competitive(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(reconstructionPopup)
	{

	}
	
	protected override GameMode GetGameMode()
	{
		return GameMode.Competitive;
	}
	
	protected override System.DateTime GetGameModeGroupDataTimeCode()
	{
		return CompetitiveModeManager.Singleton().GetLastTimePlayersModified();
	}
	
	protected override bool GetGameModeShouldReconstruct()
	{
		return CompetitiveModeManager.Singleton().ValidForReconstruction();
	}
	
	protected override void SetGameModeShouldNotReconstruct()
	{
		//Clear the local data, so that we wont reconstruct
		CompetitiveModeManager.Singleton().ResetCompetitiveModeData(true);
	}

	/// <summary>
	/// Every path out of the shared player-data sync ends here, so initialization runs before
	/// Finalize is entered.
	/// </summary>
	protected override void ProceedToNextState()
	{
		//Pull data through calls
		CompetitiveModeManager.Singleton().InitializeDataFromExternalOverride();
		
		//Proceed to Finalize
		ChangeState(new ReconstructionState_Finalize(_reconstructionPopup));
	}

	protected override bool ShouldDeletePlayerData()
	{
        // A device that cannot reconstruct competitive mode deletes its own competitive players
        // without syncing and skips the timestamp comparison.
        return !GetGameModeShouldReconstruct();
	}
}
