/*
 * Shows which team the phone should be passed to. On the input-role device, the ready button tells
 * CompetitiveModeScreenFlowHelper that the phone was passed. On any other role, menu music plays
 * and any ready button is destroyed. SetupScreenUI must be given a team id, which it resolves
 * through the competitive mode config.
 */
using UnityEngine.UI;
using TMPro;

public class UIPassPhoneScreen : UIScreen
{
	[UnityEngine.Header("References")]
	public PauseMenuOpenButton menuButton;
	[UnityEngine.SerializeField] protected Image _teamBackground;
	[UnityEngine.SerializeField] protected Image _teamEmoji;
	[UnityEngine.SerializeField] protected TextMeshProUGUI _teamText;

	[UnityEngine.Header("Typer References")]
	[UnityEngine.SerializeField] protected UnityEngine.UI.Button _teamReadyButton;

	protected TeamDefinition _team;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
		{
			_teamReadyButton.onClick.AddListener(HandleTeamReadyButtonPressed);	
		}
		else
		{
			AudioManager.Singleton().music.MenuMusic();

			if (_teamReadyButton != null)
			{
				UnityEngine.Debug.LogError("Guesser device should not have a Team Ready Button!");
				Destroy(_teamReadyButton.gameObject);
			}
		}
	}

	public void SetupScreenUI(TeamId teamId)
	{
		_team = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamId);

		_teamBackground.color = _team.teamColor;
		_teamEmoji.sprite = _team.teamEmoji;
		// The team name is shown in upper case.
		_teamText.text = _team.teamName.ToUpper();
	}

	protected void HandleTeamReadyButtonPressed()
	{
		CompetitiveModeScreenFlowHelper.PassedPhoneToTeam(_displayType);
	}
}
