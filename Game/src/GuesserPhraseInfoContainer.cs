using System;
using DG.Tweening;
using UnityEngine;

// The guesser's phrase area: the subcategory ribbon, the 60/30/10 second warnings and the result
// of each phrase. A result raises the scrim over the emoji, shows the phrase's bar in the previous
// phrase layer (and its GIF when one was loaded), and once the bar slides to the bottom lowers
// the scrim again; emoji typed meanwhile wait for OnScrimDown.
public class GuesserPhraseInfoContainer : PhraseInfoContainer {
	
	[Header("Guesser References")]
	[SerializeField] protected GuesserSubcategoryDisplay _subcategoryDisplay;
	[SerializeField] protected GuesserTimerWarningController _timerWarningController;
	[SerializeField] protected GiphyPlaybackWidget _giphyPlaybackWidget;
	[SerializeField] protected CanvasGroup _scrim;
	
	[Header("Animations")]
	[SerializeField] protected float _scrimFadeTime = 0.25f;
	
	//Events
	public static Action OnStartTransitionToScreenBottom = () => { };
	public Action OnScrimDown = () => { };
	public Action OnScoredPhrase = () => { };
	
	//Members
	protected bool _isAnimatingResult;
	protected Sequence _scrimSequence;
	protected TriviaPackEntry _gifEntry;
	protected bool _gifReady;
	
	//Implementation
	public override void HideTriviaPackEntryInfo() {
		// Only a shown ribbon animates out; hiding a hidden one would flash it first.
		_subcategoryDisplay.Hide(!_subcategoryDisplay.hidden);
	}
	public override void ShowCurrentTriviaPackEntryInfo() {
		if (TriviaCacheManager.Singleton().activeTriviaPack.showSubCategories) {
			SetSubcategoryText(TriviaCacheManager.Singleton().activeTriviaPackEntry.subCat);
			_subcategoryDisplay.Show(true);
		}
	}
	public override void SetSubcategoryText(string text) {
		_subcategoryDisplay.SetSubcategoryText(text);
	}
	public override string GetSubcategoryText() {
		return _subcategoryDisplay.GetSubcategoryText();
	}
	
	//Timer warnings
	public void ShowSixtySecondsLeft() {
		_timerWarningController.ShowSixtySecondsLeft();
	}
	public void ShowThirtySecondsLeft() {
		_timerWarningController.ShowThirtySecondsLeft();
	}
	public void ShowTenSecondsLeft(bool reconstructing) {
		_timerWarningController.ShowTenSecondsLeft(reconstructing);
	}
	public void UpdateFinalTimerWarningText(float timeRemaining) {
		_timerWarningController.UpdateFinalTimerWarningText(timeRemaining);
	}
	public void EmphasizeFinalTimerWarning() {
		_timerWarningController.EmphasizeFinalTimerWarning();
	}
	
	//Phrase GIF
	// Fetches the GIF of the phrase now being played, to show when it is resolved; nothing is
	// fetched while GIPHY is off.
	public void LoadPhraseGif(TriviaPackEntry triviaPackEntry) {
		_gifEntry = triviaPackEntry;
		_gifReady = false;
		if (GiphyManager.Singleton != null && GiphyManager.Singleton.IsGiphyEnabled()) {
			GiphyCacheManager.OnGifDownloaded -= HandleGifDownloaded;
			GiphyCacheManager.OnGifDownloaded += HandleGifDownloaded;
			GiphyCacheManager.DownloadPhraseGif(triviaPackEntry);
		}
	}
	protected void HandleGifDownloaded(GifData gifData, TriviaPackEntry triviaPackEntry, bool downloaded) {
		if (downloaded && triviaPackEntry == _gifEntry) {
			_giphyPlaybackWidget.VideoLoadRequested();
			_giphyPlaybackWidget.BeginVideoDownload(gifData);
			_gifReady = true;
		}
	}
	
	//Result
	// The final phrase's bar stays where it lands, so the round ends with the scrim up.
	public void ResolveTriviaPackEntry(bool scored, TriviaPackEntry resolvedTriviaPackEntry, EmojiDisplayContainer emojiDisplayContainer, bool finalPhrase = false) {
		_isAnimatingResult = true;
		
		UIGuesserGameplayScreen.Doubleton(_displayType).previousLayer.ResolveTriviaPackEntry(scored, resolvedTriviaPackEntry, emojiDisplayContainer, finalPhrase);
		if (!finalPhrase) {
			PreviousPhraseBar.OnStartTransitionToScreenBottom -= HandleStartTransitionToScreenBottom;
			PreviousPhraseBar.OnStartTransitionToScreenBottom += HandleStartTransitionToScreenBottom;
		}
		
		if (_gifReady && resolvedTriviaPackEntry == _gifEntry && _giphyPlaybackWidget.videoLoaded) {
			_giphyPlaybackWidget.AnimateIn();
		}
		
		// The screen sets the new score right after this call, so the scored event waits for the
		// scrim.
		KillScrimSequence();
		_scrimSequence = DOTween.Sequence();
		_scrimSequence.Append(_scrim.DOFade(1.0f, _scrimFadeTime));
		if (scored) {
			_scrimSequence.AppendCallback(() => { OnScoredPhrase(); });
		}
	}
	protected void HandleStartTransitionToScreenBottom() {
		PreviousPhraseBar.OnStartTransitionToScreenBottom -= HandleStartTransitionToScreenBottom;
		OnStartTransitionToScreenBottom();
		
		if (_giphyPlaybackWidget.videoVisible) {
			_giphyPlaybackWidget.AnimateOut();
		}
		
		KillScrimSequence();
		_scrimSequence = DOTween.Sequence();
		_scrimSequence.Append(_scrim.DOFade(0.0f, _scrimFadeTime));
		_scrimSequence.AppendCallback(() => { OnScrimDown(); });
	}
	public bool IsAnimatingResult() {
		return _isAnimatingResult;
	}
	public void ResetIsAnimatingResult() {
		_isAnimatingResult = false;
	}
	
	// The round's score slides up at the end of the outro.
	public void ShowScore() {
		GuesserOutroScoreDisplay outroScoreDisplay = UIGuesserGameplayScreen.Doubleton(_displayType).outroScoreDisplay;
		outroScoreDisplay.UpdateScoreValue();
		outroScoreDisplay.PlaySlideIn();
	}
	
	protected void KillScrimSequence() {
		if (_scrimSequence != null) {
			_scrimSequence.Kill();
			_scrimSequence = null;
		}
	}
	
	// Both events are static, so they must not keep a destroyed container.
	protected void OnDestroy() {
		PreviousPhraseBar.OnStartTransitionToScreenBottom -= HandleStartTransitionToScreenBottom;
		GiphyCacheManager.OnGifDownloaded -= HandleGifDownloaded;
		KillScrimSequence();
	}
}
