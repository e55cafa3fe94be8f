/*
 * Holds the typer's top-bar parts and steps them through the round. Init hides the gameplay timer
 * and the score display. GameplayCallout shows the warning banner and EnterGameplay brings the
 * timer in. The score display animates in only when FirstPhraseScored is called.
 */
using UnityEngine;

public class TyperTopBar : RectTransformBehaviour {
	
	[Header("References")]
	[SerializeField] protected TopBarElement _gameplayTimer;
	[SerializeField] protected TyperScoreDisplay _scoreDisplay;
	
	[SerializeField] protected TyperGameplayCalloutText _gameplayCallout;
	[SerializeField] protected StationaryMaskedRect _maskedPauseButton;
	[SerializeField] protected ColorChanger _pauseButtonColorChanger;
	
	//Accessors
	public TyperScoreDisplay scoreDisplay
	{
		get { return _scoreDisplay; }
	}
	public TyperGameplayCalloutText gameplayCallout
	{
		get { return _gameplayCallout; }
	}
	public StationaryMaskedRect maskedPauseButton
	{
		get { return _maskedPauseButton; }
	}
	public ColorChanger pauseButtonColorChanger
	{
		get { return _pauseButtonColorChanger; }
	}
	
	//Implementation
	public void Init() {
		// Hide() with no argument first records each element's current spot as visible, then moves
		// the element to its offscreen point.
		_gameplayTimer.Hide();
		_scoreDisplay.topBarElement.Hide();
	}
	public void GameplayCallout() {
		_gameplayCallout.Show();
	}
	public void EnterGameplay() {
		_gameplayTimer.AnimateIn();
	}
	public void FirstPhraseScored() {
		_scoreDisplay.topBarElement.AnimateIn();
	}
}
