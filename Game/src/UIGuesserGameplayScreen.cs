using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// Guesser-side gameplay screen. Emoji typed while the result or intro animation is playing are
/// cached and shown when the scrim goes down.
/// </summary>
public class UIGuesserGameplayScreen : UIGameplayScreen
{
	public class EmojiCacheObject
	{
		public EmojiDatabaseEntry entry;
		public int emojiDisplayID;
	
		public EmojiCacheObject(EmojiDatabaseEntry ent, int emojiID)
		{
			entry = ent;
			emojiDisplayID = emojiID;
		}
	}

	[Header("References")]
	[SerializeField] protected GuessingIntroContainer _guessingIntroContainer;
	[SerializeField] protected TypingDots _typingDots;
	[SerializeField] protected GuesserTopBar _topBar;
	[SerializeField] protected GuesserOutroScoreDisplay _outroScoreDisplay;
	public PauseMenuOpenButton menuButton;
	[SerializeField] protected Image _packButtonArtDisplay; //image display for packs that have it
	[SerializeField] protected TextMeshProUGUI _packNameTextDisplay; //text display for packs that don't
	[SerializeField] protected GuesserPhraseInfoContainer _phraseInfoContainer;
	[SerializeField] protected PlayerPhotoDisplay _playerPhotoDisplay;
	[SerializeField] protected PreviousPhraseLayer _previousLayer;
	[SerializeField] protected Image _background;
	[SerializeField] protected EmojiCloud _emojiCloud;
	[SerializeField] protected RectMask2D _castRectMask;

	[Header("Competitive Mode References")]
	[SerializeField] protected CompetitiveModeScoreContainer _competitiveModeScoreContainer;

	protected TriviaPack _currentTriviaPack;
	protected TriviaPackEntry _currentTriviaPackEntry;

	private static UIGuesserGameplayScreen _doubletonPrimary;
	private static UIGuesserGameplayScreen _doubletonSecondary;

	//used for only the first entry in a trivia pack, using the emoji collider from the last phrase
	//yeah I don't know how to describe it either, it prevents a bug where the emoji from the previous phrase can show up while introducing the phrase
	protected List<EmojiCacheObject> _cachedEmojisToDisplay = new List<EmojiCacheObject>();
	/// <summary>
	/// True while the cache holds emoji that ShowCachedEmoji must still show.
	/// </summary>
	protected bool _hasEmojiToLateInstantiate;

	public GuessingIntroContainer guessingIntroContainer
	{
		get
		{
			return _guessingIntroContainer;
		}
	}
	public TypingDots typingDots
	{
		get
		{
			return _typingDots;
		}
	}
	public GuesserTopBar topBar
	{
		get
		{
			return _topBar;
		}
	}
	public GuesserOutroScoreDisplay outroScoreDisplay
	{
		get
		{
			return _outroScoreDisplay;
		}
	}
	public GuesserPhraseInfoContainer phraseInfoContainer
	{
		get
		{
			return _phraseInfoContainer;
		}
	}
	public PreviousPhraseLayer previousLayer { get { return _previousLayer; } }
	public EmojiCloud emojiCloud { get { return _emojiCloud; } }

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		if (_displayType == SOLBEZODisplayType.Primary)
		{
			_doubletonPrimary = this;
			// The cast mask is enabled only on the secondary display.
			_castRectMask.enabled = false;
		}
		else
		{
			_doubletonSecondary = this;
			_castRectMask.enabled = true;

		}

		//Start the random game music if the round is being reconstructed past the intro countdown
		if(_reconstructionData != null && !_reconstructionData.isIntroCountdown)
		{
			AudioManager.Singleton().music.RandomGameplayMusic(true);
		}
		else
		{
			AudioManager.Singleton().music.StopMusic();
		}

		_phraseInfoContainer.SetDisplayType(_displayType);
		_guessingIntroContainer.SetDisplayType(_displayType);

		// The static event is unsubscribed in ExitScreen. The instance events OnScrimDown,
		// OnReachedZeroEmojis and OnScoredPhrase are added on every entry and are never removed
		// here.
		GuesserPhraseInfoContainer.OnStartTransitionToScreenBottom += ReadyForNextTriviaPackEntry;
		_phraseInfoContainer.OnScrimDown += ShowCachedEmoji;

		_emojiDisplayContainer.OnReachedZeroEmojis += HandleBackspacedToZeroEmojis;

		// If the active trivia pack has NO subcategories, move the Emoji Display Container toward the middle of the screen so the two don't overlap
		// Emoji Display Container is fixed because it uses grid layout
		if (!TriviaCacheManager.Singleton().activeTriviaPack.showSubCategories)
		{
			_emojiDisplayContainer.rectTransform.anchoredPosition = Vector2.zero;
		}

		// Forces the Display role on the guesser screen, overriding the role copied from the state
		// machine in the base EnterScreen.
		_deviceRole = SOLBEZODeviceRole.Display;
		// Needs the state machine made by base.EnterScreen, so this must come after the base call.
		_gameplayStateMachine.SetState(new GameplaySyncingState(this));
		if(ModeManager.Singleton().currentMode == GameMode.Competitive)
		{
			_playerPhotoDisplay.Init(PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode), _displayType, CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());
			_competitiveModeScoreContainer.Setup(_displayType);
		}
		else
		{
			_playerPhotoDisplay.Init(PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode), _displayType);
			_competitiveModeScoreContainer.gameObject.SetActive(false);
		}
		_outroScoreDisplay.Init(_displayType);
		InitializeScoreDisplay();
		HideTriviaPackEntryInfo();
		_typingDots.Play();
		_phraseInfoContainer.OnScoredPhrase += UpdateScoreDisplay;
		SetupBackground();
	}
	public override void ExitScreen()
	{
		if(_displayType == SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
		{
			_doubletonPrimary = null;
		}
		else
		{
			_doubletonSecondary = null;
		}

		GuesserPhraseInfoContainer.OnStartTransitionToScreenBottom -= ReadyForNextTriviaPackEntry;

		// Base ExitScreen runs last; it ends the gameplay states and clears the shared
		// registration.
		base.ExitScreen();
	}
	public override void DisableScreen()
	{
		base.DisableScreen();

		// Pushed, not set, so EnableScreen can pop back to the state that was active before.
		_gameplayStateMachine.PushState(new GameplayGuessingPausedState());
	}

	public override bool SetGameplayState_ByString(string stateTypeString)
	{
		// The base handles the syncing state; typing states belong to the typer UI and are
		// rejected here.
		if (base.SetGameplayState_ByString(stateTypeString))
		{
			return true;
		}
		else if (stateTypeString == typeof(GameplayTypingState).ToString()
			|| stateTypeString == typeof(GameplayTypingIntroState).ToString())
		{
			Debug.LogError(stateTypeString.ToString() + " is not allowed on the Guesser UI!");
			return false;
		}
		else if (stateTypeString == typeof(GameplayGuessingIntroState).ToString())
		{
			_gameplayStateMachine.SetState(new GameplayGuessingIntroState(this));
			return true;
		}
		else if (stateTypeString == typeof(GameplayGuessingState).ToString())
		{
			_gameplayStateMachine.SetState(new GameplayGuessingState(this));
			return true;
		}
		else if (stateTypeString == typeof(GameplayGuessingOutroState).ToString())
		{
			_gameplayStateMachine.SetState(new GameplayGuessingOutroState(this));
			return true;
		}
		else
		{
			Debug.LogError(stateTypeString.ToString() + " is not a recognized GameplayState!");
			return false;
		}
	}

	public void CacheCurrentPhraseData()
	{
		_currentTriviaPack = TriviaCacheManager.Singleton().activeTriviaPack;
		_currentTriviaPackEntry = TriviaCacheManager.Singleton().activeTriviaPackEntry;

		if (_displayType == SOLBEZODisplayType.Primary)
		{
			// Saves the current entry and the time left to disk on the primary display, so a
			// restored round resumes on this phrase.
			ReconstructionAbstractionHelper.SetGameplayLastWordEntryID(ModeManager.Singleton().currentMode, _currentTriviaPackEntry.entryID, GetLastSyncedTimeLeftInRound());
			ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
		}

		_phraseInfoContainer.LoadPhraseGif(TriviaCacheManager.Singleton().activeTriviaPackEntry);
	}

	protected void SetupBackground()
	{
		TriviaPack activePack = TriviaCacheManager.Singleton().activeTriviaPack;

		// Set background Art
		PackArtAtlas currArt = activePack.GetPackArtAtlas();

		// Clean Art Pack Setup
		if (currArt != null)
		{
			// Only with no alternate background (None) are the pack-art layers checked; any other
			// mode leaves the background as it is.
			if (currArt.altGameplayBGType == AltGameplayBGType.None)
			{
				// Use background color
				if (currArt.backLayerIsBackgroundColor)
				{
					_background.color = activePack.backgroundColor;
				}
				// Use back layer art
				else if (currArt.packArtLayers.Count > 0)
				{
					_background.color = Color.white;
					activePack.GetParallaxedArt(currArt, _background, 0.0f, false, PackArtPurpose.GuesserBackground);
					// The parallaxed art is drawn through this Image, and then the Image object
					// itself is hidden.
					_background.gameObject.SetActive(false);
				}
				// Something went wrong
				else
				{
					Debug.LogErrorFormat("Trivia Pack {0} needs to have its gameplay background image set up!", activePack.packName);
				}
			}
			// Set background to alternate color / image if set in PackArtAtlas
			else if (currArt.altGameplayBGType == AltGameplayBGType.AlternateImage)
			{
				_background.color = Color.white;
				_background.sprite = currArt.altGameplayBGImage;
			}
			else if (currArt.altGameplayBGType == AltGameplayBGType.AlternateColor)
			{
				_background.color = currArt.altGameplayBGColor;
			}
		}

		// Pack has small art
		if (activePack.packArtSmall != null)
		{
			// Set quit button art
			_packButtonArtDisplay.sprite = activePack.packArtSmall;

			// Turn on/off pack art
			_packNameTextDisplay.gameObject.SetActive(false);
		}
		// Pack has no small art
		else
		{
			_packNameTextDisplay.text = activePack.packName;

			// Turn on/off pack art
			_packButtonArtDisplay.gameObject.SetActive(false);
			_packNameTextDisplay.gameObject.SetActive(true);
		}
	}

	public override void HideTriviaPackEntryInfo()
	{
		_phraseInfoContainer.HideTriviaPackEntryInfo();
	}

	public override void ShowCurrentTriviaPackEntryInfo()
	{
		_phraseInfoContainer.ShowCurrentTriviaPackEntryInfo();
	}

	public void UpdateFinalTimerWarningText(float timeRemaining)
	{
		_phraseInfoContainer.UpdateFinalTimerWarningText(timeRemaining);
	}
	public void EmphasizeFinalTimerWarning()
	{
		AudioManager.Singleton().gameplay.FinalSecondsWarningPip();
		_phraseInfoContainer.EmphasizeFinalTimerWarning();
	}

	public void ShowTenSecondsWarning(bool reconstructing = false)
	{
		// While reconstructing, the warning is shown without its sound.
		if (!reconstructing)
		{
			AudioManager.Singleton().gameplay.TimerWarning10();
		}

		_phraseInfoContainer.ShowTenSecondsLeft(reconstructing);
	}
	public void ShowSixtySecondsWarning()
	{
		AudioManager.Singleton().gameplay.TimerWarning60();
		_phraseInfoContainer.ShowSixtySecondsLeft();
	}
	public void ShowThirtySecondsWarning()
	{
		AudioManager.Singleton().gameplay.TimerWarning30();
		_phraseInfoContainer.ShowThirtySecondsLeft();
	}

	//==EMOJI==

	public void ReadyForNextTriviaPackEntry()
	{
		// Ending the resolve animation also unpauses the timer before the network layer is told to
		// send the next entry.
		ResolveAnimationFinished();
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallReadyForNextTriviaPackEntry();
	}
	public void DisplayEmoji(EmojiDatabaseEntry emojiDatabaseEntry, int emojiDisplayID, bool reconstruction = false)
	{
		// While the result or the intro is animating, emoji are queued instead of being shown, so
		// they do not appear over the animation.
		if (ShouldHideAndCacheTypedEmoji())
		{
			_cachedEmojisToDisplay.Add(new EmojiCacheObject(emojiDatabaseEntry, emojiDisplayID));
			_hasEmojiToLateInstantiate = true;
		}
		else
		{
			_emojiDisplayContainer.InstantiateEmoji(emojiDatabaseEntry, false, emojiDisplayID);
		}
		_typingDots.Stop();

		if (!reconstruction)
		{
			// For non 1 device play, record the emoji for reconstruction
			SOLBEZOConnectionType connectionType = SOLBEZO.GetActiveConnectionType();
			// Emoji are recorded for reconstruction only when there is no local secondary display,
			// that is, when play is not on a single device.
			if (!SOLBEZO.HasLocalSecondaryDisplay())
			{
				ReconstructionAbstractionHelper.AddEmojiToList(ModeManager.Singleton().currentMode, emojiDatabaseEntry, GetLastSyncedTimeLeftInRound());
			}
		}
	}
	public void LateCallDisplayEmoji()
	{
		for (int i = 0; i < _cachedEmojisToDisplay.Count; i++)
		{
			_emojiDisplayContainer.InstantiateEmoji(_cachedEmojisToDisplay[i].entry, false, _cachedEmojisToDisplay[i].emojiDisplayID);
		}
		_cachedEmojisToDisplay.Clear();
	}
	public void DestroyEmoji(int displayID)
	{
		if (ShouldHideAndCacheTypedEmoji())
		{
			// A cached emoji is removed by its display ID. If the ID is missing, the error is
			// logged and the cache is left as it is.
			EmojiCacheObject foundObject = _cachedEmojisToDisplay.Find(a => a.emojiDisplayID == displayID);
			if (foundObject != null)
			{
				_cachedEmojisToDisplay.Remove(foundObject);
			}
			else
			{
				Debug.LogError("Cannot remove EmojiCacheObject with ID " + displayID + " because it was not found.");
			}
			if (_cachedEmojisToDisplay.Count <= 0)
			{
				_hasEmojiToLateInstantiate = false;
			}
		}
		else
		{
			_emojiDisplayContainer.DestroyEmojiWithID(displayID, false);
		}

		// For non 1 device play, remove the emoji from the reconstruction data
		SOLBEZOConnectionType connectionType = SOLBEZO.GetActiveConnectionType();
		if (!SOLBEZO.HasLocalSecondaryDisplay())
		{
			// Removes the newest recorded emoji, assuming deletions happen in the same order as
			// the typing.
			ReconstructionAbstractionHelper.RemoveEmojiFromEndOfList(ModeManager.Singleton().currentMode, GetLastSyncedTimeLeftInRound());
		}
	}

	/// <summary>
	/// Timestamp saved with reconstruction data; falls back to the full round length when no
	/// guessing state exists, so a restore replays the whole round.
	/// </summary>
	protected override float GetLastSyncedTimeLeftInRound()
	{
		//the time left in the round as of the last sync
		float lastSyncedTime;
		if (GameplayGuessingState.Doubleton(_displayType) != null)
		{
			//if the game is over one display, we have to use the more accurate "lastsyncedgameplaytime" because it accounts for wait times, so reconstruction will be accurate (same device that is using the reconstruction data so no wait times)
			if (_displayType == SOLBEZODisplayType.Primary)
			{
				lastSyncedTime = GameplayGuessingState.Doubleton(_displayType).lastSyncedGameplayTime;
			}
			//otherwise we need it to be the real time because the time that the game is actually happening on the primary device (to deal with wait time and use proper reconstruction)
			else
			{
				lastSyncedTime = GameplayGuessingState.Doubleton(_displayType).gameplayTimer;
			}
		}
		else
		{
			//if we have no idea what's happening lets just set the time entirely (assume maximum time to reconstruct back as far as possible)
			lastSyncedTime = GameplayConfig.Singleton().GetGameplayTimeLength();
		}
		return lastSyncedTime;
	}

	public void ResolveTriviaPackEntry(bool scored, int triviaPackID, int triviaPackEntryID, int newScore, int newPhrasesSkipped, float timeLeft, bool isRandomPack)
	{
		AudioManager.Singleton().gameplay.PhraseResolved(scored);

		// Pauses the timer until ReadyForNextTriviaPackEntry ends the animation.
		ResolveAnimationStarted();
		_typingDots.Stop();

		_phraseInfoContainer.ResolveTriviaPackEntry(scored, _currentTriviaPackEntry, _emojiDisplayContainer);

		// The score must be set before CacheCurrentPhraseData, which saves the data to disk.
		SetRoundScore(newScore);
		SetPhrasesSkipped(newPhrasesSkipped);

		if (_displayType == SOLBEZODisplayType.Primary)
		{
			// Emoji are cleared and the last entry saved at the server-given timeLeft, so they
			// match the timer reset below.
			ReconstructionAbstractionHelper.ResetReconstructionEmoji(ModeManager.Singleton().currentMode, timeLeft);
			ReconstructionAbstractionHelper.SetGameplayLastWordEntryID(ModeManager.Singleton().currentMode, triviaPackEntryID, timeLeft);
		}

		// Set Active Trivia Cache ( Active Trivia Cache is used to update progression )
		if (_displayType == SOLBEZODisplayType.Primary)
		{
			TriviaCacheManager.Singleton().SetActiveTriviaCache(triviaPackID, isRandomPack);
			TriviaCacheManager.Singleton().MarkTriviaEntryAsSeen(triviaPackEntryID);
		}

		if(GameplayGuessingState.Doubleton(_displayType) != null)
		{
			// The timer is set to the authoritative timeLeft, so each display stays in line with
			// the resolve.
			GameplayGuessingState.Doubleton(_displayType).SetGameplayTimer(timeLeft, true);
		}
		
		CacheCurrentPhraseData();
		HideTriviaPackEntryInfo();
	}
	public void UpdateScoreAndPhrasesSkippedFromReconstruction(int newScore, int phrasesSkipped)
	{
		SetRoundScore(newScore);
		SetPhrasesSkipped(phrasesSkipped);
		UpdateScoreDisplay();
	}

	public void ShowCachedEmoji()
	{
		// Emoji left over from the previous phrase are unloaded before the cached ones are shown.
		if (_displayType == SOLBEZODisplayType.Primary)
		{
			EmojiDatabase.Singleton().UnloadAllRemainingEmojis();
		}

		ShowCurrentTriviaPackEntryInfo();
		if (_hasEmojiToLateInstantiate)
		{
			LateCallDisplayEmoji();
			_hasEmojiToLateInstantiate = false;
		}
		else if (_emojiDisplayContainer.emojiDisplayGridEntries.Count <= 0)
		{
			// Emoji cache is empty, play typing dots
			_typingDots.Play();
		}
		
		// Reset last, because ShouldHideAndCacheTypedEmoji reads this flag; resetting it earlier
		// would route new emoji straight to display while the cache is still being flushed.
		_phraseInfoContainer.ResetIsAnimatingResult();
	}

	protected void HandleBackspacedToZeroEmojis()
	{
		_typingDots.Play();
	}

	protected bool ShouldHideAndCacheTypedEmoji()
	{
		return _phraseInfoContainer.IsAnimatingResult() || _guessingIntroContainer.showingIntro;
	}

	public void AnimateOutUI(bool animateImmediately = false)
	{
		_emojiCloud.FadeOut(animateImmediately);
		_topBar.AnimateOut(animateImmediately);
	}
	public void AnimateInUI()
	{
		_emojiCloud.FadeIn();
		_topBar.AnimateIn();
	}

	//==ANALYTICS==============================

	public void SendGuesserRoundFinishedAnalyticsData(bool manualRoundQuit, string packName, int packID, int score, int phrasesSkipped, bool isRandomPack)
	{
		// The typer ID sent with the analytics is always the name of the Display role.
		string typerID = SOLBEZODeviceRole.Display.ToString();
		AnalyticsManager.Singleton().RoundFinished(_displayType, manualRoundQuit, typerID, packName, packID, score, phrasesSkipped, isRandomPack);
		AppsFlyerEventHelper.RoundFinishedEvent(manualRoundQuit, typerID, packName, packID, score, phrasesSkipped);
	}

	public static UIGuesserGameplayScreen Doubleton(SOLBEZODisplayType myDisplayType)
	{
		return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
	}
}
