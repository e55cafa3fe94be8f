/*
 * Fills the resume-game panel from saved competitive data and routes its two buttons. Setup sets
 * both team emojis, lights the score pips, writes the round number and, on the input device only,
 * wires the buttons. Continue raises OnContinue directly, while new game first shows a
 * confirmation popup and raises OnNewGame only from its OK callback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResumeCompetitiveModeChooseModeObject : RectTransformBehaviour
{
	[Header ("References")] 
	[SerializeField] protected Image _teamEmojiA;
	[SerializeField] protected Image _teamEmojiB;
	
	[SerializeField] protected List<Image> _teamScoreDisplaysA;
	[SerializeField] protected List<Image> _teamScoreDisplaysB;

	[SerializeField] protected TextMeshProUGUI _roundText;
	
	[Header ("Typer References")]
	[SerializeField] protected Button _continueButton;
	[SerializeField] protected Button _newGameButton;

	[Header ("Settings")]
	[SerializeField] protected Color _scoreColor;

	public Action OnContinue = () => { };
	public Action OnNewGame = () => { };
	
	// Public Methods
	public void Setup( SOLBEZODisplayType displayType, CompetitiveModeData data )
	{
		_displayType = displayType;
		
		_teamEmojiA.sprite = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId( data.teamAID ).teamEmoji;
		_teamEmojiB.sprite = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId( data.teamBID ).teamEmoji;

		// Lights the first pips up to the score: with scoreTeamA 2 and three pips, pips 0 and 1
		// take _scoreColor and pip 2 keeps its current color, and a score above the pip count
		// lights all of them.
		for( int i = 0; i < _teamScoreDisplaysA.Count; ++i )
		{
			if( data.matchScores.scoreTeamA > i )
			{
				_teamScoreDisplaysA[i].color = _scoreColor;
			}
		}
		
		for( int i = 0; i < _teamScoreDisplaysB.Count; ++i )
		{
			if( data.matchScores.scoreTeamB > i )
			{
				_teamScoreDisplaysB[i].color = _scoreColor;
			}
		}

		// The round index is zero-based, so index 0 shows "ROUND 1".
		_roundText.text = $"ROUND {( data.currentRoundIndex + 1).ToString()}";
		
		SetupButtons();
	}

	// Internal Methods
	
	protected void SetupButtons()
	{
		// Only The Input Device can do anything with buttons 
		if( ScreenFlowStateMachine.Doubleton( _displayType ).deviceRole == SOLBEZODeviceRole.Input )
		{
			// Listeners are added rather than replaced, so each Setup call on the input device
			// adds one more handler to each button.
			_continueButton.onClick.AddListener( HandleContinueButtonPressed );
			_newGameButton.onClick.AddListener( HandleNewGameButtonPressed );
		}
	}

	protected void HandleContinueButtonPressed()
	{
		OnContinue();
	}
	
	protected void HandleNewGameButtonPressed()
	{
		// OnNewGame is raised only from the popup's OK callback.
		PauseScreenConfig.AlertPopup( _displayType, PauseScreenConfig.Singleton().newGameCompetitiveModePopup, HandleNewGameOKPressed );
	}
	
	protected void HandleNewGameOKPressed()
	{
		OnNewGame();
	}

}
