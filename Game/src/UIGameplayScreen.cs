/*
 * Base for gameplay screens, with one live instance per display type (Primary or Secondary)
 * reachable through the static Doubleton. EnterScreen records the device role, creates a fresh
 * gameplay state machine and registers the instance. UpdateScreen ticks that machine, and
 * ExitScreen exits its states, drops it and unregisters the instance. Score changes go through
 * SetRoundScore, which updates the active PlayerData and, on the primary display, the
 * reconstruction record. Subclasses extend SetGameplayState_ByString, while SaveRoundEndData
 * persists round results at most once per visit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public abstract class UIGameplayScreen : UIScreen
{
	[Header("References")]
	[SerializeField] protected TimerDisplay _timerDisplay;
	[SerializeField] protected TextMeshProUGUI _scoreDisplay;
	[SerializeField] protected EmojiDisplayContainer _emojiDisplayContainer;
	/// <summary>
	/// Set through SetGameplayReconstructionData; while it is non-null, SetRoundScore does not
	/// write the score into reconstruction storage.
	/// </summary>
	protected GameplayReconstructionData _reconstructionData;
	protected bool _resolveAnimationActive;
	/// <summary>
	/// Reset at the start of EnterScreen; SaveRoundEndData sets it, so the round is saved once per
	/// visit.
	/// </summary>
	protected bool _savedRoundEndData;
	protected SOLBEZODeviceRole _deviceRole;
	protected DisplayTypeStateMachine _gameplayStateMachine;
	protected int _phrasesSkipped;

	/// <summary>
	/// The most recently entered screen for each display type, returned by Doubleton.
	/// </summary>
	private static UIGameplayScreen _doubletonPrimary;
	private static UIGameplayScreen _doubletonSecondary;

	public GameplayReconstructionData reconstructionData { get { return _reconstructionData; } }	
	public TimerDisplay timerDisplay { get { return _timerDisplay; } }
	public TextMeshProUGUI scoreDisplay { get { return _scoreDisplay; } }	
	public EmojiDisplayContainer emojiDisplayContainer { get { return _emojiDisplayContainer; } }
	public bool resolveAnimationActive { get { return _resolveAnimationActive; } }
	public bool savedRoundEndData { get { return _savedRoundEndData; } }
	public SOLBEZODeviceRole deviceRole { get { return _deviceRole; } }

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		_savedRoundEndData = false;

		base.EnterScreen(screenFlowState);
		_deviceRole = screenFlowState.screenFlowStateMachine.deviceRole;
		// A new machine is made for each visit and nulled in ExitScreen, so UpdateScreen and
		// EnableScreen may only run between entry and exit.
		_gameplayStateMachine = new DisplayTypeStateMachine(_displayType);

		if (_displayType == SOLBEZODisplayType.Primary)
		{
			_doubletonPrimary = this;
		}
		else
		{
			_doubletonSecondary = this;
		}

		_emojiDisplayContainer.SetDisplayType(_displayType);
	}
	public override void ExitScreen()
	{
		_gameplayStateMachine.ExitStates();
		_gameplayStateMachine = null;

		if(_displayType == SOLBEZODisplayType.Primary)
		{
			EmojiDatabase.Singleton().UnloadAllRemainingEmojis();
		}
		
		if (_displayType == SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
		{
			_doubletonPrimary = null;
		}
		else
		{
			_doubletonSecondary = null;
		}

		base.ExitScreen();
	}
	public override void EnableScreen()
	{
		base.EnableScreen();

		bool isPausedState = false;
		// Enabling undoes the pause pushed when the screen was disabled. The pause state's type
		// depends on the device role, and it is popped only when it is the current state, so an
		// enable with no earlier disable leaves the machine as it is.
		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Display)
		{
			isPausedState = _gameplayStateMachine.GetState().GetType() == typeof(GameplayGuessingPausedState);
		}
		else if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
		{
			isPausedState = _gameplayStateMachine.GetState().GetType() == typeof(GameplayTyperPausedState);
		}
		
		if (isPausedState)
		{
			_gameplayStateMachine.PopState();
		}
	}

	public void SetGameplayReconstructionData(GameplayReconstructionData gameplayReconstructionData)
	{
		_reconstructionData = gameplayReconstructionData;
	}
	public void SetRoundScore(int score)
	{
		// Primary Only
		if (_reconstructionData == null && _displayType == SOLBEZODisplayType.Primary)
		{
			ReconstructionAbstractionHelper.SetGameplayScore(ModeManager.Singleton().currentMode, score, GetLastSyncedTimeLeftInRound());
		}

		//calculate how much the change in score was
		int changeInScore = score - GetRoundScore();
		//add that change to the total score
		PlayerData pd = PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode);
		pd.SetTotalScore(pd.totalScore + changeInScore);
		pd.SetRoundScore(score);
	}
	public void SetPhrasesSkipped(int phrasesSkipped)
	{
		ReconstructionAbstractionHelper.SetPhrasesSkipped(ModeManager.Singleton().currentMode, phrasesSkipped);
		_phrasesSkipped = phrasesSkipped;
	}
	public int GetRoundScore()
	{
		return PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode).roundScore;
	}
	public int GetPhrasesSkipped()
	{
		return _phrasesSkipped;
	}

	public virtual void ResolveAnimationStarted()
	{
		_resolveAnimationActive = true;
		_timerDisplay.ChangeTimerPauseState(true);
	}
	public virtual void ResolveAnimationFinished()
	{
		_resolveAnimationActive = false;
		_timerDisplay.ChangeTimerPauseState(false);
	}
	public override void UpdateScreen(float deltaTime)
	{
		base.UpdateScreen(deltaTime);

		_gameplayStateMachine.Update(deltaTime);
	}

	public virtual bool SetGameplayState(Type stateType)
	{
		// Type.ToString yields the same full name that the string overload compares against, so
		// both ways of choosing a state agree.
		return SetGameplayState_ByString(stateType.ToString());
	}
	public virtual bool SetGameplayState_ByString(string stateTypeString)
	{
		// Only the syncing state is handled here. Every other name returns false, so overrides
		// call the base first and then try their own states.
		if(stateTypeString == typeof(GameplaySyncingState).ToString())
		{
			_gameplayStateMachine.SetState(new GameplaySyncingState(this));
			return true;
		}
		else
		{
			return false;
		}
	}

	public void UpdateScoreDisplay()
	{
		_scoreDisplay.text = GetRoundScore().ToString();
	}
	public void InitializeScoreDisplay()
	{
		_scoreDisplay.text = "0";
	}

	public void SaveRoundEndData()
	{
		// Only the primary display saves. Competitive mode also stores the team's round score
		// before the reconstruction snapshot is taken and written to disk.
		if (!savedRoundEndData && _displayType == SOLBEZODisplayType.Primary)
		{
			if (ModeManager.Singleton().IsCompetitiveMode())
			{
				CompetitiveModeManager.Singleton().SetCurrentTeamRoundScore(GetRoundScore());
			}

			ReconstructionAbstractionHelper.SetReconstructionDataForEndOfGameplay(ModeManager.Singleton().currentMode);
			ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

			_savedRoundEndData = true;
		}
	}

	//child classes implement these

	protected abstract float GetLastSyncedTimeLeftInRound();
	public abstract void HideTriviaPackEntryInfo();
	public abstract void ShowCurrentTriviaPackEntryInfo();

	/// <summary>
	/// Returns null if no screen of that display type has entered since the slot was last cleared.
	/// </summary>
	public static UIGameplayScreen Doubleton(SOLBEZODisplayType myDisplayType)
	{
		return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
	}
}
