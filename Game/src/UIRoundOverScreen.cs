/*
 * Runs the competitive round-over sequence. Both team scales are set up, and once both finish
 * animating, a delayed step shows the round result. That step includes a spotlight and a camera
 * shake, and then the announcer runs. After the announcer, either the next round is scheduled, or
 * the victory sequence plays and leads to the play-again view. Scores flow from
 * _initialMatchScores, read at setup, into _endOfSequenceMatchScores, which holds the result. The
 * result is saved to disk and sent over the network. A reconstruction state of GameOver skips
 * straight to the play-again view.
 */
using DG.Tweening;

public class UIRoundOverScreen : UIScreen
{
	[UnityEngine.Header("References")]
	[UnityEngine.SerializeField] protected RoundOverScale _roundOverScaleA;
	[UnityEngine.SerializeField] protected RoundOverScale _roundOverScaleB;
	[UnityEngine.SerializeField] protected SpotlightController _spotlightController;
	[UnityEngine.SerializeField] protected GameOverVictorySequence _gameOverVictorySequence;
	[UnityEngine.SerializeField] protected RoundAnnouncerContainer _roundAnnouncerContainer;
	[UnityEngine.SerializeField] protected GuesserPlayAgainContainer _playAgainContainer;
	/// <summary>
	/// This one delay is used for the camera shake, for the scales' action delay and for the
	/// victory sequence.
	/// </summary>
	[UnityEngine.SerializeField] protected float _delayBetweenSpotlightAndAction;
	[UnityEngine.SerializeField] protected CameraShaker.CameraShakeSettings _cameraShakeSettings;

	[UnityEngine.Header("Score Debug Settingzzzzz")]
	[UnityEngine.SerializeField] protected int _debugTeamARoundScore;
	[UnityEngine.SerializeField] protected int _debugTeamAMatchScore;

	[UnityEngine.SerializeField] protected int _debugTeamBRoundScore;
	[UnityEngine.SerializeField] protected int _debugTeamBMatchScore;

	/// <summary>
	/// _initialMatchScores holds the match scores as read at setup. _endOfSequenceMatchScores holds
	/// the scores after this round, and those are what get saved, broadcast and used to find a
	/// match winner.
	/// </summary>
	protected CompetitiveModeScoreData _initialMatchScores;
	protected CompetitiveModeScoreData _endOfSequenceMatchScores;

	protected TeamDefinition _confirmedMatchWinner;

	/// <summary>
	/// Counts OnScaleAnimationComplete callbacks. The sequence continues only after two have
	/// arrived, one from each scale.
	/// </summary>
	protected int _scaleAnimationsCompleted;

	/// <summary>
	/// Set through SetReconstructionState before EnterScreen. GameOver means the match is already
	/// decided, so the scale animation is skipped.
	/// </summary>
	protected CompetitiveRoundOverState _reconstructionState;

	[UnityEngine.Header("Settings")]
	[UnityEngine.SerializeField] protected float _delayBetweenColumnAnimationAndSpotlight = 0.75f;
	[UnityEngine.SerializeField] protected float _spotlightDuration = 3.5f;
	[UnityEngine.SerializeField] protected float _delayBetweenAnimationCompleteAndNextRound = 5f;

	public void SetReconstructionState(CompetitiveRoundOverState state)
	{
		_reconstructionState = state;
	}

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		if (DebugConfig.Singleton().GetDebugRoundOverScreen())
		{
			// Debug scores are written into the manager before SetupScales reads them back.
			SetupDebugScores();
		}

		if (_reconstructionState != CompetitiveRoundOverState.GameOver)
		{
			AudioManager.Singleton().music.CompetitiveIdle();
			_gameOverVictorySequence.gameObject.SetActive(false);
			SetupScales();
			_playAgainContainer.Disable();
		}
		else
		{
			// A missing winner falls back to team A, so the play-again view still has a team to
			// show.
			_confirmedMatchWinner = CompetitiveModeManager.Singleton().GetMatchWinner();

			if (_confirmedMatchWinner == null)
			{
				UnityEngine.Debug.LogError("Confirmed match winner should never be null in this case! Defaulting to Team A.");
				_confirmedMatchWinner = CompetitiveModeManager.Singleton().teamA;
			}

			_endOfSequenceMatchScores = CompetitiveModeManager.Singleton().GetMatchScores();
			ShowPlayAgainScreen();
		}
	}

	public override void ExitScreen()
	{
		AudioManager.Singleton().music.StopMusic();
		base.ExitScreen();
	}

	protected void SetupDebugScores()
	{
		CompetitiveModeScoreData matchScores = new CompetitiveModeScoreData();
		matchScores.SetTeamScore(TeamIndex.TeamA, _debugTeamAMatchScore);
		matchScores.SetTeamScore(TeamIndex.TeamB, _debugTeamBMatchScore);

		CompetitiveModeManager.Singleton().SetMatchScores(matchScores);

		CompetitiveModeManager.Singleton().SetTeamRoundScore(_debugTeamARoundScore, TeamIndex.TeamA);
		CompetitiveModeManager.Singleton().SetTeamRoundScore(_debugTeamBRoundScore, TeamIndex.TeamB);
	}

	protected void SetupScales()
	{
		// Both score fields start from the manager's current match scores.
		_initialMatchScores = _endOfSequenceMatchScores = CompetitiveModeManager.Singleton().GetMatchScores();

		_roundOverScaleA.OnScaleAnimationComplete += HandleScaleAnimationComplete;
		_roundOverScaleB.OnScaleAnimationComplete += HandleScaleAnimationComplete;

		_roundOverScaleA.Setup(CompetitiveModeManager.Singleton().teamA, CompetitiveModeManager.Singleton().GetTeamCurrentRoundScore(TeamIndex.TeamA), _initialMatchScores.GetTeamScore(TeamIndex.TeamA));
		_roundOverScaleB.Setup(CompetitiveModeManager.Singleton().teamB, CompetitiveModeManager.Singleton().GetTeamCurrentRoundScore(TeamIndex.TeamB), _initialMatchScores.GetTeamScore(TeamIndex.TeamB));
	}

	protected void HandleScaleAnimationComplete()
	{
		_scaleAnimationsCompleted++;

		// Waits until both scales have reported. The handlers are then removed so that further
		// completions do not schedule AnimateColumns again.
		if (_scaleAnimationsCompleted >= 2)
		{
			_roundOverScaleA.OnScaleAnimationComplete -= HandleScaleAnimationComplete;
			_roundOverScaleB.OnScaleAnimationComplete -= HandleScaleAnimationComplete;

			DOTweenInvoke(AnimateColumns, _delayBetweenColumnAnimationAndSpotlight);
		}
	}

	protected void AnimateColumns()
	{
		// The shake is scheduled with the delay, while the points and the spotlight start at once.
		// The shake therefore lands _delayBetweenSpotlightAndAction after the spotlight.
		DOTweenInvoke(DoCameraShake, _delayBetweenSpotlightAndAction);

		CalculateMatchPoints();
	}

	protected void DoAnnouncerSequence()
	{
		_roundAnnouncerContainer.OnRoundAnnounceSequenceComplete += HandleAnnouncerSequenceComplete;
		_roundAnnouncerContainer.DoRoundAnnounceSequence(_endOfSequenceMatchScores, _displayType);
	}

	protected void HandleAnnouncerSequenceComplete()
	{
		_roundAnnouncerContainer.OnRoundAnnounceSequenceComplete -= HandleAnnouncerSequenceComplete;

		ReachedEndOfSequence();
	}

	protected void DoCameraShake()
	{
		CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, true);
	}

	protected void ReachedEndOfSequence()
	{
		// A null winner means the match continues, so the next round is scheduled after the
		// configured delay.
		TeamDefinition winner = CompetitiveModeManager.Singleton().GetMatchWinnerFromScores(_endOfSequenceMatchScores);

		if (winner == null)
		{
			DOTweenInvoke(BeginNextRound, _delayBetweenAnimationCompleteAndNextRound);
		}
		else
		{
			CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.Victory);
			ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

			// Only the primary display sends the victory screen over the network.
			if (_displayType == SOLBEZODisplayType.Primary)
			{
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(CompetitiveModeScreen.Victory);
			}

			_confirmedMatchWinner = winner;

			TeamIndex winnerIndex = CompetitiveModeManager.Singleton().GetTeamIndexFromTeamDefinition(winner);

			_gameOverVictorySequence.OnVictorySequenceComplete += HandleVictorySequenceComplete;
			_gameOverVictorySequence.BeginSequence(GetRoundOverScaleFromTeamDefinition(_confirmedMatchWinner), winnerIndex, _cameraShakeSettings, _delayBetweenSpotlightAndAction, _displayType);
		}
	}

	protected void HandleVictorySequenceComplete()
	{
		_gameOverVictorySequence.OnVictorySequenceComplete -= HandleVictorySequenceComplete;

		ShowPlayAgainScreen(adjustPosition:true, xPosition:_gameOverVictorySequence.GetCenteredXPos());
	}

	protected void ShowPlayAgainScreen(bool adjustPosition = false, float xPosition = 0)
	{
		// The game-over data is stored and saved before the optional network call. Without a local
		// secondary display, it is also sent to the other device.
		CompetitiveModeManager.Singleton().SetGameOverData(_endOfSequenceMatchScores, CompetitiveModeScreen.GameOver);
		ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

		

		if (!SOLBEZO.HasLocalSecondaryDisplay())
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameOverData(_endOfSequenceMatchScores, CompetitiveModeScreen.GameOver);
		}

		_playAgainContainer.ShowPlayAgainScreen(_confirmedMatchWinner, _displayType, adjustPosition, xPosition);
	}

	protected void BeginNextRound()
	{
		// In debug mode the next round never starts, so the screen stays up and can be restarted
		// with Q.
		if (!DebugConfig.Singleton().GetDebugRoundOverScreen())
		{
			// The order is: commit the scores, advance the round, flip the pack chooser and cache
			// the next screen. All of this is saved before it is broadcast and before the screen
			// flow moves on.
			CompetitiveModeManager.Singleton().SetMatchScores(_endOfSequenceMatchScores);
			CompetitiveModeManager.Singleton().IncrementCurrentRound();
			CompetitiveModeManager.Singleton().FlipWhoseTurnToChoosePack();
			CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreenFlowHelper.GetScreenAfterFinishedRoundOver());
			ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

			if (!SOLBEZO.HasLocalSecondaryDisplay())
			{
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetRoundEndData(_endOfSequenceMatchScores, CompetitiveModeManager.Singleton().currentRoundIndex, CompetitiveModeManager.Singleton().whoseTurnToChoosePack, CompetitiveModeScreenFlowHelper.GetScreenAfterFinishedRoundOver());
			}

			CompetitiveModeScreenFlowHelper.FinishedRoundOver(_displayType);
		}
	}

	public override void UpdateScreen(float deltaTime)
	{
		base.UpdateScreen(deltaTime);

		if (DebugConfig.Singleton().GetDebugRoundOverScreen() && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Q))
		{
			CompetitiveModeScreenFlowHelper.GoToRoundOver(_displayType);
		}

		// The victory sequence is updated every frame, including when it is not running.
		_gameOverVictorySequence.UpdateSequence(deltaTime);
	}

	protected void CalculateMatchPoints()
	{
		// A null winning team is treated as a tie.
		TeamDefinition winningTeam = CompetitiveModeManager.Singleton().GetWinningTeamCurrentRound();

		// The spotlight flags work as follows. A tie gives team A with shine on, a team A win
		// gives team A with shine off, and a team B win gives team B with shine on.
		bool spotlightOnTeamA = true;
		bool spotlightShine = true;

		_roundOverScaleA.SetAnimateScaleActionDelay(_delayBetweenSpotlightAndAction);
		_roundOverScaleB.SetAnimateScaleActionDelay(_delayBetweenSpotlightAndAction);
		
		if (winningTeam == null)
		{
			// For a tie, the manager supplies updated scores, and a team gets GetsPoint only if
			// its score changed. For example, 2-1 becoming 3-2 animates a point for both teams,
			// while an unchanged score shows NoPointBecauseTie.
			_endOfSequenceMatchScores = CompetitiveModeManager.Singleton().GetMatchScoresUpdatedForTie();

			if (_initialMatchScores.GetTeamScore(TeamIndex.TeamA) == _endOfSequenceMatchScores.GetTeamScore(TeamIndex.TeamA))
			{
				_roundOverScaleA.AnimateScaleAction(RoundOverScale.ScaleAction.NoPointBecauseTie);
			}
			else
			{
				_roundOverScaleA.AnimateScaleAction(RoundOverScale.ScaleAction.GetsPoint);
			}

			if (_initialMatchScores.GetTeamScore(TeamIndex.TeamB) == _endOfSequenceMatchScores.GetTeamScore(TeamIndex.TeamB))
			{
				_roundOverScaleB.AnimateScaleAction(RoundOverScale.ScaleAction.NoPointBecauseTie);
			}
			else
			{
				_roundOverScaleB.AnimateScaleAction(RoundOverScale.ScaleAction.GetsPoint);
			}
		}
		else if (winningTeam == CompetitiveModeManager.Singleton().teamA)
		{
			spotlightShine = false;

			_roundOverScaleA.AnimateScaleAction(RoundOverScale.ScaleAction.GetsPoint);
			_roundOverScaleB.AnimateScaleAction(RoundOverScale.ScaleAction.NoPoint);

			// The winner's end score is its initial score plus one, so team A at 2 ends at 3.
			_endOfSequenceMatchScores.SetTeamScore(TeamIndex.TeamA, _initialMatchScores.scoreTeamA + 1);
		}
		else
		{
			spotlightOnTeamA = false;

			_roundOverScaleA.AnimateScaleAction(RoundOverScale.ScaleAction.NoPoint);
			_roundOverScaleB.AnimateScaleAction(RoundOverScale.ScaleAction.GetsPoint);

			_endOfSequenceMatchScores.SetTeamScore(TeamIndex.TeamB, _initialMatchScores.scoreTeamB + 1);
		}

		AudioManager.Singleton().competitiveMode.LightsOff();
		AudioManager.Singleton().music.StopMusic();
		_spotlightController.SetSpotlight(spotlightOnTeamA, spotlightShine);
		// After _spotlightDuration, TurnOffSpotlight restores the lights and music and starts the
		// announcer.
		DOTweenInvoke(TurnOffSpotlight, _spotlightDuration);
	}

	protected void TurnOffSpotlight()
	{
		AudioManager.Singleton().competitiveMode.LightsOn();
		AudioManager.Singleton().music.CompetitiveIdle();
		_spotlightController.TurnOffSpotlight();
		DoAnnouncerSequence();
	}

	protected RoundOverScale GetRoundOverScaleFromTeamDefinition(TeamDefinition team)
	{
		// Any team that is not team A maps to scale B.
		if (team == CompetitiveModeManager.Singleton().teamA)
		{
			return _roundOverScaleA;
		}
		
		return _roundOverScaleB;
	}
}
