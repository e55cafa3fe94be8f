/*
 * Drives the typer's intro stages. CategoryCallout prepares the callout art and initializes the
 * top bar, the start prompt and the phrase panel. EndCategoryCallout slides the callout out and
 * hands it this object's two public actions. The countdown is driven through UpdateIntroTimer,
 * because EnterCountdown is empty. EnterGameplay brings in the top-bar timer and the resolve
 * buttons and makes the emojis opaque.
 */
using UnityEngine;

public class TypingIntroContainer : IntroContainer {
	
	[Header("References")]
	[SerializeField] protected TyperCategoryCallout _categoryCallout;
	[SerializeField] protected StartTypingText _startTypingText;
	
	public System.Action OnEmojisRevealed = ()=>{};
	public System.Action OnCategoryCalloutAnimateOutComplete = ()=>{};
	
	//Implementation
	public override void CategoryCallout() {
		AudioManager.Singleton().gameplay.CategoryCallout(_displayType);
		
		_categoryCallout.SetCategoryCallout();
		
		UITyperGameplayScreen.Doubleton(_displayType).topBar.Init();
		_startTypingText.Init();
		UITyperGameplayScreen.Doubleton(_displayType).phraseInfoContainer.Init();
	}
	public void EndCategoryCallout() {
		// The actions are read at call time, so listeners must be assigned before this call.
		_categoryCallout.AnimateOut(OnEmojisRevealed, OnCategoryCalloutAnimateOutComplete);
	}
	public override void EnterCountdown() {
		
	}
	public void UpdateIntroTimer(float timerValue) {
		UITyperGameplayScreen.Doubleton(_displayType).phraseInfoContainer.UpdateIntroTimer(timerValue);
	}
	public override void GameplayCallout() {
		UITyperGameplayScreen.Doubleton(_displayType).topBar.GameplayCallout();
	}
	public override void EnterGameplay() {
		UITyperGameplayScreen.Doubleton(_displayType).topBar.EnterGameplay();
		UITyperGameplayScreen.Doubleton(_displayType).resolveButtonsContainer.EnterGameplay();
		UITyperGameplayScreen.Doubleton(_displayType).emojiDisplayContainer.SetEmojiOpaque();
	}
	public void FirstEmojiTyped() {
		// Skips the slide if the prompt is already hidden, for example after
		// SnapToFirstEmojiTypedState; the phrase panel's width sets the slide distance.
		if (_startTypingText.gameObject.activeInHierarchy) {
			_startTypingText.FirstEmojiTyped(UITyperGameplayScreen.Doubleton(_displayType).phraseInfoContainer.rectTransform.rect.width);
		}
	}
	public void SnapToFirstEmojiTypedState() {
		_startTypingText.SnapToEmojiTypedState();
	}
}
