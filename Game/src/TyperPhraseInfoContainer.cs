/*
 * Displays the active trivia entry's phrase in upper case and, when the pack allows it, the
 * subcategory. It also drives the intro countdown bounce. Init sets the whole seconds to count
 * down from. UpdateIntroTimer, fed the remaining time, steps once as the value reaches each next
 * whole second. On each step above zero it bounces the panel and sends the counter index through
 * the network layer. SetOpaque and FadeOut set and tween the text alpha.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TyperPhraseInfoContainer : PhraseInfoContainer {
	
	[Header("Typer References")]
	[SerializeField] protected TextMeshProUGUI _phraseText;
	[SerializeField] protected TextMeshProUGUI _subcategoryText;
	[SerializeField] protected ColorChanger _colorChanger;
	
	[Header("Animations")]
	[SerializeField] protected float _bounceScale;
	[SerializeField] protected float _bounceDuration;
	
	//Members
	protected int _wholeSecondsRemaining;
	protected int _counterIndex;
	
	//Accessors
	public ColorChanger colorChanger
	{
		get { return _colorChanger; }
	}
	
	//Implementation
	public override void HideTriviaPackEntryInfo() {
		_phraseText.text = string.Empty;
		_subcategoryText.text = string.Empty;
	}
	public override void ShowCurrentTriviaPackEntryInfo() {
		// The subcategory is hidden by disabling the text component, leaving its previous text in
		// place.
		if (TriviaCacheManager.Singleton().activeTriviaPack.showSubCategories) {
			_subcategoryText.enabled = true;
			SetSubcategoryText(TriviaCacheManager.Singleton().activeTriviaPackEntry.subCat);
		} else {
			_subcategoryText.enabled = false;
		}
		
		_phraseText.text = TriviaCacheManager.Singleton().activeTriviaPackEntry.wordPhrase.ToUpper();
	}
	public override void SetSubcategoryText(string text) {
		_subcategoryText.text = text;
	}
	public override string GetSubcategoryText() {
		return _subcategoryText.text;
	}
	
	//Private Implementation
	public void Init() {
		//Assumes gameplayIntroCountdownLength is a whole number
		_wholeSecondsRemaining = (int)GameplayConfig.Singleton().gameplayIntroCountdownLength;
	}
	public void UpdateIntroTimer(float timerValue) {
		// Steps at most once per call. Starting from 3: 2.98 bounces index 0, 1.99 bounces index 1
		// and 0.99 bounces index 2. A value at or below 0 only advances the counters, with no
		// bounce.
		if (timerValue <= _wholeSecondsRemaining) {
			if (timerValue > 0.0f) {
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallBounceGuesserGameplayIntroTimer(_counterIndex);
				
				// Scales up over half the duration and yoyos back, so one bounce takes
				// _bounceDuration and ends at the starting scale.
				rectTransform.DOScale(new Vector3(_bounceScale, _bounceScale, _bounceScale), _bounceDuration / 2.0f)
					.SetLoops(2, LoopType.Yoyo);
			}
			
			++_counterIndex;
			--_wholeSecondsRemaining;
		}
	}
	public void SetOpaque() {
		Color color = _phraseText.color;
		// Restores full alpha, undoing FadeOut while keeping each text's color.
		color.a = 1.0f;
		_phraseText.color = color;
		
		color = _subcategoryText.color;
		color.a = 1.0f;
		_subcategoryText.color = color;
	}
	public void FadeOut(float fadeTime) {
		_phraseText.DOFade(0.0f, fadeTime);
		_subcategoryText.DOFade(0.0f, fadeTime);
	}
	public void SetPhraseText(string text) {
		_phraseText.text = text;
	}
	public string GetPhraseText() {
		return _phraseText.text;
	}
}
