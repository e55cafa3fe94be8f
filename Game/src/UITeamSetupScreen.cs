/*
 * Shows both competitive teams with their colour, emoji and name. SetupScreen resolves two team
 * ids through the competitive mode config and fills both sides. ChangeTeamChoice replaces one
 * side, redraws it and passes the pair of teams to CompetitiveModeManager.
 */
using UnityEngine.UI;
using TMPro;

public class UITeamSetupScreen : UIScreen
{
	[UnityEngine.Header("References: Team A")]
	[UnityEngine.SerializeField] protected Image _backgroundTeamA;
	[UnityEngine.SerializeField] protected Image _emojiTeamA;
	[UnityEngine.SerializeField] protected TextMeshProUGUI _teamNameTeamA;

	[UnityEngine.Header("References: Team B")]
	[UnityEngine.SerializeField] protected Image _backgroundTeamB;
	[UnityEngine.SerializeField] protected Image _emojiTeamB;
	[UnityEngine.SerializeField] protected TextMeshProUGUI _teamNameTeamB;

	protected TeamDefinition _teamA;
	protected TeamDefinition _teamB;

	public void SetupScreen(TeamId teamIdA, TeamId teamIdB)
	{
		_teamA = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamIdA);
		_teamB = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamIdB);

		SetupTeamAUI();
		SetupTeamBUI();
	}

	protected void SetupTeamAUI()
	{
		SetupTeamUI(_teamA, _backgroundTeamA, _emojiTeamA, _teamNameTeamA);
	}

	protected void SetupTeamBUI()
	{
		SetupTeamUI(_teamB, _backgroundTeamB, _emojiTeamB, _teamNameTeamB);
	}

	protected void SetupTeamUI(TeamDefinition team, Image teamBackground, Image teamEmoji, TextMeshProUGUI teamTeamName)
	{
		teamBackground.color = team.teamColor;
		teamEmoji.sprite = team.teamEmoji;
		// The name is upper-cased and prefixed, so "red" shows as "TEAM RED".
		teamTeamName.text = string.Format("TEAM {0}", team.teamName.ToUpper());
	}

	/// <summary>
	/// Takes the same isTeamA and teamId pair that UITyperTeamSetupScreen passes to
	/// SOLBEZOCallChangeTeamChoice.
	/// </summary>
	public void ChangeTeamChoice(bool isTeamA, TeamId teamId)
	{
		if (isTeamA)
		{
			_teamA = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamId);
			SetupTeamAUI();
		}
		else
		{
			_teamB = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamId);
			SetupTeamBUI();
		}

		CompetitiveModeManager.Singleton().SetTeams(_teamA, _teamB);
	}
}
