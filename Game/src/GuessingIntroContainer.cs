/*
 * Runs the guesser's intro in four stages: category callout, countdown, gameplay callout and
 * entering gameplay. Each stage goes either to the competitive-mode intro container or to the
 * regular intro timer, depending on ModeManager. The category callout hides the gameplay UI and
 * shows this container. Entering gameplay shows the UI again, clears showingIntro, and leaves this
 * container active until the intro timer reports that its animate-out has finished.
 */
using UnityEngine;

public class GuessingIntroContainer : IntroContainer {
	
	[Header("References")]
	[SerializeField] protected GuesserCategoryCallout _categoryCallout;
	[SerializeField] protected GuesserIntroTimer _introTimer;
	
	[Header("Competitive Mode References")]
	[SerializeField] protected CompetitiveModeGuessingIntroContainer _competitiveModeIntroContainer;
	
	
	//Members
	protected bool _showingIntro = true;
	
	//Accessors
	public bool showingIntro
	{
		get { return _showingIntro; }
	}
	
	//Implementation
	public override void CategoryCallout() {
		AudioManager.Singleton().gameplay.CategoryCallout(_displayType);
		UIGuesserGameplayScreen.Doubleton(_displayType).AnimateOutUI(true);
		UIGuesserGameplayScreen.Doubleton(_displayType).typingDots.Stop();
		gameObject.SetActive(true);
		_categoryCallout.SetCategoryCallout();
	}
	public override void EnterCountdown() {
		_categoryCallout.AnimateOut();
		
		if (ModeManager.Singleton().IsCompetitiveMode()) {
			_competitiveModeIntroContainer.EnterCountdown();
		} else {
			// In regular mode the competitive container is hidden here, and the later stages route
			// to _introTimer instead.
			_competitiveModeIntroContainer.gameObject.SetActive(false);
		}
	}
	public void BounceIntroTimer(int counterIndex) {
		if (ModeManager.Singleton().IsCompetitiveMode()) {
			_competitiveModeIntroContainer.Bounce(counterIndex);
		} else {
			_introTimer.BounceIntroTimer(counterIndex);
		}
	}
	public override void GameplayCallout() {
		AudioManager.Singleton().gameplay.Emoji();
		AudioManager.Singleton().music.RandomGameplayMusic(true);
		
		if (ModeManager.Singleton().IsCompetitiveMode()) {
			_competitiveModeIntroContainer.GameplayCallout();
		} else {
			_introTimer.GameplayCallout();
		}
	}
	public override void EnterGameplay() {
		_showingIntro = false;
		UIGuesserGameplayScreen.Doubleton(_displayType).AnimateInUI();
		
		// The handler removes itself, so the container is turned off only on the timer's next
		// animate-out.
		_introTimer.OnAnimateOutComplete += HandleTimerAnimateOutComplete;
		
		if (ModeManager.Singleton().IsCompetitiveMode()) {
			_competitiveModeIntroContainer.gameObject.SetActive(false);
		}
	}
	//Private Implementation
	protected void HandleTimerAnimateOutComplete() {
		// Unsubscribing before deactivating stops a later timer animate-out from hiding this
		// container again.
		_introTimer.OnAnimateOutComplete -= HandleTimerAnimateOutComplete;
		gameObject.SetActive(false);
	}
}
