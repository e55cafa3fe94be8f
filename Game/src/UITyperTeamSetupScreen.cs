/*
 * Typer-side team setup. It adds buttons that change each team and a ready button. A change button
 * advances the team through GetNextTeamInOrder, giving it the other team as well, then redraws
 * that side, updates CompetitiveModeManager and sends the choice over the network. The ready
 * button switches only this device to the watch-other screen and asks the network layer for the
 * wheel sequence.
 */
using UnityEngine.UI;

public class UITyperTeamSetupScreen : UITeamSetupScreen
{
	[UnityEngine.Header("Typer References")]
	public PauseMenuOpenButton menuButton;
	[UnityEngine.SerializeField] protected UnityEngine.UI.Button _changeTeamAButton;
	[UnityEngine.SerializeField] protected UnityEngine.UI.Button _changeTeamBButton;
	[UnityEngine.SerializeField] protected UnityEngine.UI.Button _teamsReadyButton;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		_changeTeamAButton.onClick.AddListener(HandleChangeTeamAButtonPressed);
		_changeTeamBButton.onClick.AddListener(HandleChangeTeamBButtonPressed);
		_teamsReadyButton.onClick.AddListener(HandleTeamsReadyButtonPressed);
	}

	protected void HandleChangeTeamAButtonPressed()
	{
		// The other team is passed in as well as the current one, so the next team in order is
		// chosen with both teams in view.
		_teamA = MainController.Singleton().competitiveModeConfig.GetNextTeamInOrder(_teamA, _teamB);
		SetupTeamAUI();
		CompetitiveModeManager.Singleton().SetTeams(_teamA, _teamB);
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallChangeTeamChoice(isTeamA:true, teamId:_teamA.teamId);
	}

	protected void HandleChangeTeamBButtonPressed()
	{
		_teamB = MainController.Singleton().competitiveModeConfig.GetNextTeamInOrder(_teamB, _teamA);
		SetupTeamBUI();
		CompetitiveModeManager.Singleton().SetTeams(_teamA, _teamB);
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallChangeTeamChoice(isTeamA:false, teamId:_teamB.teamId);
	}

	protected void HandleTeamsReadyButtonPressed()
	{
		// SetStateForSelfOnly changes this device's screen, and the wheel sequence is requested
		// separately over the network.
		ScreenFlowStateMachine.Doubleton(_displayType).SetStateForSelfOnly(new ScreenFlowStateWatchOtherScreen());

		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallDoWheelSequence();
	}

	protected void RandomlyChooseTeamOrder()
	{
		// Elements 0 and 1 of the randomized array become teams A and B, and both ids are sent
		// over the network.
		TeamDefinition[] teamOrder = CompetitiveModeManager.Singleton().RandomizeTeamOrder(_teamA, _teamB);
		_teamA = teamOrder[0];
		_teamB = teamOrder[1];

		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetTeams(_teamA.teamId, _teamB.teamId);
	}
}
