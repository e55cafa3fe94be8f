/*
 * Shows the end-of-match play-again panel. It plays the screen's sound, switches to menu music,
 * sends the play-again game state through the network layer, then activates and fills the victory
 * container. The container is either moved to a given x at a fixed end y and scaled, or left where
 * it is with its background set to white. Its text and both emojis show the winning team.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuesserPlayAgainContainer : RectTransformBehaviour
{
	[Header ("References")]
	[SerializeField] protected RectTransform _victoryContainer;
	[SerializeField] protected Image _backgroundImage;
	[SerializeField] protected TextMeshProUGUI _victoryText;
	[SerializeField] protected Image _leftVictoryEmoji;
	[SerializeField] protected Image _rightVictoryEmoji;
	[SerializeField] protected float _victoryContainerEndPosY;
	[SerializeField] protected float _victoryContainerEndScale;
    
	// Public Methods
	public void Disable()
	{
		_victoryContainer.gameObject.SetActive( false );
	}
	
	public void ShowPlayAgainScreen( TeamDefinition matchWinner, SOLBEZODisplayType displayType,  bool adjustPosition = false, float xPosition = 0f )
	{
		AudioManager.Singleton().competitiveMode.ShowPlayAgainScreen();
		
		AudioManager.Singleton().music.MenuMusic();
		
		SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStatePlayAgain();
		
		ActivatePlayAgainContainer( matchWinner, adjustPosition, xPosition);
	}

	// Internal Methods

	protected void ActivatePlayAgainContainer( TeamDefinition matchWinner, bool adjustPosition = false, float xPosition = 0f )
	{
		_victoryContainer.gameObject.SetActive( true );

		if( adjustPosition )
		{
			AdjustContainerPositionAndScale( xPosition );
		}
		else
		{
			SetupReconstructedScreen();
		}
		
		// The losing team is named first, then the winner, both uppercased; winner Red against
		// Blue reads "SORRY TEAM BLUE, YOU JUST GOT RED'D."
		_victoryText.text = $"SORRY TEAM {CompetitiveModeManager.Singleton().GetOtherTeam( matchWinner ).teamName.ToUpper()}, YOU JUST GOT {matchWinner.teamName.ToUpper()}'D.";
		
		_leftVictoryEmoji.sprite =  _rightVictoryEmoji.sprite = matchWinner.teamEmoji;
	}

	protected void AdjustContainerPositionAndScale( float xPosition )
	{
		_victoryContainer.anchoredPosition = new Vector2( xPosition, _victoryContainerEndPosY );
		_victoryContainer.localScale = Vector3.one * _victoryContainerEndScale;
	}
	
	protected void SetupReconstructedScreen()
	{
		_backgroundImage.color = Color.white;
	}
}
