/*
 * Picks a phrase difficulty from 1 to 3 for each phrase of a round, adapting to how the player is
 * doing. Init caches tuning values from DifficultyConfig and resets per-round state. During a
 * round, Update advances the timers, OnEmojiTap records the time to the first emoji tap of each
 * phrase, and OnPhraseEnded recomputes the skip ratio and averages. GetDifficulty combines those
 * statistics with per-difficulty "without" counters and the active trivia cache's unseen-content
 * percentages. When DebugConfig enables difficulty logging, each ended phrase adds a CSV row, and
 * RoundComplete appends the round's block to a file before resetting.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

public class DifficultyManager
{
	/// <summary>
	/// Starts at 1, so the members are 1, 2 and 3. The selection code uses these raw ints directly
	/// rather than the enum.
	/// </summary>
	public enum Difficulty{
		EASY = 1,
		MEDIUM,
		HARD
	}

	public const string DIFFICULTY_DATA_LOG_FILENAME = "DifficultyData.csv";

	/// <summary>
	/// Copied from DifficultyConfig only in Init, so later config changes take effect only after
	/// Init runs again.
	/// </summary>
	protected int _cachedMaxPhrasesDifficultyNotChosen;
	protected float _cachedAverageTimeToFindEmoji;
	protected float _cachedAverageTimePerPhrase;
	protected float _cachedTargetSkipRatio;
	protected int _cachedNumStartingPhrasesForcedEasy;

	protected bool _isFirstPhrase;
	protected bool _isStruggling;
	protected bool _isInTransitionToNormal;
	protected bool _emojiPressedThisPhrase;
	protected bool _lastPhraseSolved;

	/// <summary>
	/// Counts GetDifficulty picks since each difficulty was last chosen. UpdateDifficultyValues
	/// sets the chosen one to zero and increments the other two.
	/// </summary>
	protected int _roundsWithoutEasy;
	protected int _roundsWithoutMedium;
	protected int _roundsWithoutHard;

	protected int _numPhrasesSkipped;
	protected int _numTotalPhrases;
	protected int _numFirstEmojis;
	protected int _roundNum;
	protected int _lastChosenDifficulty;

	protected float _skipRatio;
	protected float _averageSecondsToFindFirstEmoji;
	protected float _averageSecondsPerPhrase;
	/// <summary>
	/// Covers the whole round rather than one phrase, so the average per phrase is the round time
	/// divided by the phrases ended.
	/// </summary>
	protected float _roundTimer;
	protected float _firstEmojiTimer;
	protected float _totalFindFirstEmojiTime;
	protected float _phraseTimer;
	/// <summary>
	/// Added to only in CreateDifficultyFileString, so it grows only while logging is on.
	/// </summary>
	protected float _roundEvaluation;

	protected string _difficultyLoggerCurrentPhraseString;
	protected bool _forcedChooseMostUnseenDifficulty;	//only used for development testing purposes when we enable the most unseen force

	protected static DifficultyManager _singleton;

	protected List<string> _difficultyLoggerDataRows = new List<string>();
	protected List<int> _difficultiesPulledThisRound = new List<int>();

	public float firstEmojiTimer
	{
		get
		{
			return _firstEmojiTimer;
		}
	}

	public void Init()
	{
		_singleton = this;

		DifficultyConfig difficultyConfig = DifficultyConfig.Singleton();
		_cachedMaxPhrasesDifficultyNotChosen = difficultyConfig.maxPhrasesDifficultyNotChosen;
		_cachedAverageTimeToFindEmoji = difficultyConfig.expectedTimeToFindEmoji;
		_cachedAverageTimePerPhrase = difficultyConfig.expectedTimePerPhrase;
		_cachedTargetSkipRatio = difficultyConfig.skipRatio;
		_cachedNumStartingPhrasesForcedEasy = difficultyConfig.numStartingPhrasesForcedEasy;

		// Set only here; ResetDifficultyManager leaves it alone, so it keeps counting up across
		// rounds until Init runs again.
		_roundNum = 1;

		ResetDifficultyManager();
	}

	public void ResetDifficultyManager()
	{
		_isFirstPhrase = true;
		_isStruggling = false;
		_isInTransitionToNormal = false;
		_emojiPressedThisPhrase = false;
		_lastPhraseSolved = false;

		_roundsWithoutEasy = 0;
		_roundsWithoutMedium = 0;
		_roundsWithoutHard = 0;

		_numPhrasesSkipped = 0;
		_numTotalPhrases = 0;
		_numFirstEmojis = 0;
		_lastChosenDifficulty = 0;

		_skipRatio = 0f;
		_averageSecondsToFindFirstEmoji = 0f;
		_averageSecondsPerPhrase = 0f;
		_roundTimer = 0f;
		_firstEmojiTimer = 0f;
		_totalFindFirstEmojiTime = 0f;
		_phraseTimer = 0f;
		_roundEvaluation = 0;

		// The lists are cleared only when logging is on, which is the only time they are filled.
		if(DebugConfig.Singleton().GetLogDifficultyDataToFile())
		{
			_difficultyLoggerDataRows.Clear();
			_difficultiesPulledThisRound.Clear();

			_forcedChooseMostUnseenDifficulty = false;
		}
	}

	public void Cleanup()
	{
		_singleton = null;
	}

	public void OnEmojiTap()
	{
		// Only the first tap of a phrase counts: the first-emoji timer's value at that moment goes
		// into the running total.
		if(!_emojiPressedThisPhrase)
		{
			_emojiPressedThisPhrase = true;
			_totalFindFirstEmojiTime += _firstEmojiTimer;
			_numFirstEmojis++;
		}
	}

	public void OnPhraseEnded(bool isSkipped)
	{
		_numTotalPhrases++;
		// Example: after 4 ended phrases with 1 skipped and a round timer of 60 s, the skip ratio
		// is 0.25 and the average per phrase is 15 s.
		_lastPhraseSolved = !isSkipped;

		if(DebugConfig.Singleton().GetLogDifficultyDataToFile())
		{
			_difficultyLoggerCurrentPhraseString = "\"" + TriviaCacheManager.Singleton().activeTriviaPackEntry.wordPhrase + "\"";
		}

		if(isSkipped)
		{
			_numPhrasesSkipped++;
		}

		_skipRatio = ((float)_numPhrasesSkipped) / ((float)_numTotalPhrases);
		// Averages over the phrases that had a tap, not over all phrases. Example: taps at 2 s and
		// 4 s across 3 phrases give 3 s.
		_averageSecondsToFindFirstEmoji = _totalFindFirstEmojiTime / _numFirstEmojis;
		_averageSecondsPerPhrase = _roundTimer / _numTotalPhrases;

		if(DebugConfig.Singleton().GetLogDifficultyDataToFile())
		{
			// The row is built before the timers are reset below, so it reports this phrase's
			// timings.
			_difficultyLoggerDataRows.Add(CreateDifficultyFileString());
			_difficultiesPulledThisRound.Add(_lastChosenDifficulty);
		}

		_phraseTimer = 0f;
		_firstEmojiTimer = 0f;
		_emojiPressedThisPhrase = false;
	}

	/// <summary>
	/// Phrase and round timers always advance, but the first-emoji timer stops once the phrase has
	/// its first tap.
	/// </summary>
	public void Update(float deltaTime)
	{
		_roundTimer += deltaTime;
		
		if(!_emojiPressedThisPhrase)
		{
			_firstEmojiTimer += deltaTime;
		}

		_phraseTimer += deltaTime;
	}

	/// <summary>
	/// Only the first-emoji timer runs during the intro; round and phrase time are not counted.
	/// </summary>
	public void UpdateFirstEmojiTimerDuringRoundIntro(float deltaTime)
	{
		if(!_emojiPressedThisPhrase)
		{
			_firstEmojiTimer += deltaTime;
		}
	}

	public bool IsStruggling()
	{
		return _isStruggling;
	}

	protected float GetMaximumPercentDifference()
	{
		return DifficultyConfig.Singleton().maximumUnseenPercentDifference;
	}

	public int GetDifficulty()
	{
		int diff = 0;

		// Reset on every call, so the logged flag reflects only the most recent pick.
		_forcedChooseMostUnseenDifficulty = false;

		//HACK - FIRST DRAW!!!!
		if(_isFirstPhrase)
		{
			// The first pick of a round takes the cache's easiest available difficulty. It also
			// sets the transition flag, so the first non-struggling pick after it is medium.
			_isFirstPhrase = false;
			diff = TriviaCacheManager.Singleton().activeTriviaCache.GetEasiestAvailableDifficulty();
			_isInTransitionToNormal = true;
		}
		else
		{
			bool wasStruggling = _isStruggling;
			// The player counts as struggling if any one threshold is exceeded. Example: with a
			// target skip ratio of 0.3 and an expected first-emoji time of 4 s, a skip ratio of
			// 0.25 and an average of 5 s still count as struggling.
			_isStruggling = _skipRatio >= _cachedTargetSkipRatio || _averageSecondsToFindFirstEmoji > _cachedAverageTimeToFindEmoji || _averageSecondsPerPhrase > _cachedAverageTimePerPhrase;

			// Leaving the struggling state arms the transition, so the next non-struggling pick is
			// medium.
			if(wasStruggling && !_isStruggling)
			{
				_isInTransitionToNormal = true;
			}
			
			float unseenHighestPercentage = 0f;
			int unseenHighestDiff = -1;

			float unseenLowestPercentage = 0f;
			int unseenLowestDiff = -1;

			TriviaCacheManager.Singleton().activeTriviaCache.GetHighestAndLowestUnseenDifficulties(out unseenHighestPercentage, out unseenHighestDiff, out unseenLowestPercentage, out unseenLowestDiff);

			// Example: the highest unseen share is 0.8 and the lowest is 0.3, giving 0.5. If the
			// configured maximum is 0.4, the pick is forced to the most-unseen difficulty.
			float percentDifference = unseenHighestPercentage - unseenLowestPercentage;

			//full level of unseen content at new difficulty, we're allowed to skip_back to that if we're not just showing that level
			bool unseenEasyContentDepleted = unseenHighestDiff == DifficultyConfig.Singleton().maxDifficulty &&
												_lastChosenDifficulty == DifficultyConfig.Singleton().maxDifficulty;

			//force most unseen difficulty or below, but not depleted
			if(percentDifference > GetMaximumPercentDifference() &&
				!unseenEasyContentDepleted)
			{
				// The forced branch skips the unseen-phrase fallback check below.
				diff = unseenHighestDiff;
				_forcedChooseMostUnseenDifficulty = true;
			}
			else
			{
				//choose what difficulty to pull from the trivia cachee baed on the number of rounds without certain difficultues
				//if we're struggling, stay on easy mostly, and work to medium
				//if we're beating last rounds time, we pull on medium and hard to make it hard, every so often
				//else, we just make sure each diff is no more then 3 rounds away from eachother, (no more empty emojis turning into rounds)
				//if the player just got a round solved super fast, head up then down to normal difficuylty (easy to medium and back down)
				if(_isStruggling)
				{
					//if it's the first round, just do easy for a while, (starts the player with more rounds not skipped for better engagement)
					if(_numTotalPhrases <= _cachedNumStartingPhrasesForcedEasy)
					{
						// The first picks stay easy while no more than the configured number of
						// phrases have ended.
						diff = 1;
					}
					//if we haven't done medium in X rounds, we've been spamming easy, add in a new medium
					else if(_roundsWithoutMedium == 0)
					{
						// A zero medium counter means the last pick was medium, so this returns to
						// easy.
						diff = 1;
					}
					else if(_roundsWithoutMedium >= _cachedMaxPhrasesDifficultyNotChosen)
					{
						diff = 2;
					}
					else
					{
						// Unity's integer Random.Range excludes the maximum, so this yields 1 or
						// 2.
						diff = UnityEngine.Random.Range(1,3);
					}
				}
				else
				{
					//if we've determined the player is transitioning back to normal skill level, at the target difficulty
					if(_isInTransitionToNormal)
					{
						//skip back to medium
						diff = 2;
						// The transition flag is consumed by this single medium pick.
						_isInTransitionToNormal = false;
					}
					//we're doing great, just go through the difficulties,
					else
					{
						//they just solved, pull back to easy (or already getting easy, pull more easy)
						if(_roundsWithoutEasy >= _cachedMaxPhrasesDifficultyNotChosen)
						{
							diff = 1;
						}
						else if(_roundsWithoutMedium >= _cachedMaxPhrasesDifficultyNotChosen)
						{
							diff = 2;
						}
						else if(_roundsWithoutHard >= _cachedMaxPhrasesDifficultyNotChosen)
						{
							diff = 3;
						}
						else if(_roundsWithoutEasy == 0)
						{
							// The last pick was easy, so this yields 2 or 3.
							diff = UnityEngine.Random.Range(2, 4);
						}
						else if(_roundsWithoutHard == 0)
						{
							// The last pick was hard, so this yields 1 or 2.
							diff = UnityEngine.Random.Range(1, 3);
						}
						else
						{
							diff = UnityEngine.Random.Range(1, 4);
						}
					}
				}

				//Jump to the greatest amount of difficulty unseen phrases
				{
					// If the chosen difficulty has no unseen phrases left, the pick switches to
					// the difficulty with the highest unseen percentage.
					if(!TriviaCacheManager.Singleton().activeTriviaCache.UnseenPhrasesExistForThisDifficulty(diff))
					{
						diff = TriviaCacheManager.Singleton().activeTriviaCache.GetDifficultyWithHighestUnseenPercent();
					}
				}
			}
		}

		// Every path, including the first pick and the forced pick, updates the counters through
		// UpdateDifficultyValues.
		_lastChosenDifficulty = diff;
		UpdateDifficultyValues(diff);
		return diff;
	}
	
	/// <summary>
	/// Example: counters of easy 0, medium 2, hard 1 followed by choosing 2 give easy 1, medium 0,
	/// hard 2.
	/// </summary>
	private void UpdateDifficultyValues(int difficultyChosen)
	{
		if(difficultyChosen == 1)
		{
			_roundsWithoutEasy = 0;
			_roundsWithoutMedium++;
			_roundsWithoutHard++;
		}
		else if(difficultyChosen == 2)
		{
			_roundsWithoutMedium = 0;
			_roundsWithoutEasy++;
			_roundsWithoutHard++;
		}
		else if(difficultyChosen == 3)
		{
			_roundsWithoutHard = 0;
			_roundsWithoutEasy++;
			_roundsWithoutMedium++;
		}
		else
		{
			// Any value other than 1, 2 or 3 leaves all counters unchanged.
			Debug.LogError("Difficulty sent that doesn't exist to UpdateDifficultyValues");
		}
	}

	/// <summary>
	/// Builds one CSV row whose columns follow the header written in WriteDifficultyValuesToFile.
	/// </summary>
	private string CreateDifficultyFileString()
	{
		int solvedInt = _lastPhraseSolved ? 1 : 0;
		
		string message = _difficultyLoggerCurrentPhraseString + ", ";
		message += (_isStruggling ? "1" : "0") + ", ";
		message += _lastChosenDifficulty.ToString() + ", ";
		message += solvedInt.ToString() + ", ";
		message += _phraseTimer + ", ";
		// "N/A" is written when the phrase ended with no emoji tap.
		message += _emojiPressedThisPhrase ? _firstEmojiTimer + ", " : "N/A, ";
		
		//evaluate this phrase, skipping ranks from 0-10 (the average from a default game)
		float solvedRankWeight = 5f;
		float pointRankWeight = 0.25f;
		float timeRankWeight = 0.5f;
		// Example: solved (5) plus difficulty 2, an expected phrase time of 20 s against 16 s
		// taken (4 × 0.5 = 2), and an expected find time of 5 s against 3 s (2 × 0.25 = 0.5) give
		// 9.5.
		float calculatedEvaluation = (solvedInt * solvedRankWeight) + _lastChosenDifficulty + 																((_cachedAverageTimePerPhrase - _phraseTimer) * timeRankWeight) + 															((_cachedAverageTimeToFindEmoji - _firstEmojiTimer) * pointRankWeight);
		message += calculatedEvaluation.ToString() + ", ";
		_roundEvaluation += calculatedEvaluation;

		message += _skipRatio.ToString() + ", ";
		message += _averageSecondsPerPhrase.ToString() + ", ";
		message += _averageSecondsToFindFirstEmoji.ToString() + ", ";
		
		message += _roundsWithoutEasy.ToString() + ", ";
		message += _roundsWithoutMedium.ToString() + ", ";
		message += _roundsWithoutHard.ToString() + ", ";

		// Covers minDifficulty to maxDifficulty inclusive. The header names three difficulties, so
		// the columns line up only for that range.
		for(int i = DifficultyConfig.Singleton().minDifficulty; i < DifficultyConfig.Singleton().maxDifficulty + 1; i++)
		{
			message += TriviaCacheManager.Singleton().activeTriviaCache.GetDifficultyUnseenPercent(i).ToString() + ", ";
		}

		for(int i = DifficultyConfig.Singleton().minDifficulty; i < DifficultyConfig.Singleton().maxDifficulty + 1; i++)
		{
			message += TriviaCacheManager.Singleton().activeTriviaCache.GetDifficultyUnseenFraction(i);
			message += ", ";
		}

		message += _forcedChooseMostUnseenDifficulty.ToString();

		return message;
	}

	public void RoundComplete(bool quitEarly = false)
	{
		if(DebugConfig.Singleton().GetLogDifficultyDataToFile())
		{
			// Writes before the reset below, because the reset clears the logged rows and the
			// evaluation total.
			WriteDifficultyValuesToFile(quitEarly);
		}

		ResetDifficultyManager();
		_roundNum++;
	}

	protected void WriteDifficultyValuesToFile(bool quitEarly)
	{
		// No file is written on tvOS.
		if(Application.platform != RuntimePlatform.tvOS)
		{
			string fileName = DIFFICULTY_DATA_LOG_FILENAME;
		
			TextWriter tw;
			
			// The column header is written only when the file does not yet exist; later writes
			// append to it.
			if(!File.Exists(GetDifficultyDataLogDirectory() + "/" + fileName))
			{
				File.WriteAllText(GetDifficultyDataLogDirectory() + "/" + fileName, "Phrase, Struggling, Difficulty, Solved, Time Taken(s), First Emoji Time(s), Evaluation, Skip Ratio, Average Phrase Time(s), First Emoji(s), w/o Easy, w/o Medium, w/o Hard, Easy Unseen, Med Unseen, Hard Unseen, Easy Unseen Fraction, Med Unseen Fraction, Hard Unseen Fraction, Forced Choose Most Unseen \r \n");
			}
			
			using (StreamWriter tw2 = new StreamWriter(GetDifficultyDataLogDirectory() + "/" + fileName, true))
			{
				tw = tw2;
				
				// The session header is written only for round 1.
				if(_roundNum == 1)
				{
					tw.WriteLine(string.Empty);
					tw.WriteLine("Log: " + System.DateTime.Now.ToShortDateString() + "   " + System.DateTime.Now.ToShortTimeString());
					// Seven leading empty cells put the tuning values under the Skip Ratio,
					// Average Phrase Time, First Emoji and w/o Easy columns.
					tw.WriteLine(" , , , , , , , " + _cachedTargetSkipRatio + ", " + _cachedAverageTimePerPhrase + ", " + _cachedAverageTimeToFindEmoji + ", " + _cachedMaxPhrasesDifficultyNotChosen + ", , ");
				}
				
				tw.WriteLine("Round " + _roundNum + ": " + TriviaCacheManager.Singleton().activeTriviaPack.packName);
				
				//write trivia cache info
				for(int i = 0; i < _difficultyLoggerDataRows.Count; i++)
				{
					tw.WriteLine(_difficultyLoggerDataRows[i]);
				}

				if(quitEarly)
				{
					tw.WriteLine("NOTE: PLAYER QUIT EARLY THIS ROUND!");
				}

				tw.WriteLine("Average Difficulty: " + CalculateAverageDifficultyThisRound().ToString());				
				tw.WriteLine("Player ID: " + PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode).playerID);
				tw.WriteLine("Round Score: " + PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode).roundScore);
				// Average evaluation per ended phrase this round.
				tw.WriteLine("Player Skill Level: " + (_roundEvaluation / _numTotalPhrases).ToString());

				string modeInfo = "Rubberbanded Rubberband";

				// The label text is fixed; only the percentage changes. Example: 0.25 is shown as
				// 25%.
				modeInfo += string.Format(" (MAX % DIFF: {0}%)", GetMaximumPercentDifference() * 100f);
				
				tw.WriteLine("Difficulty Mode: " + modeInfo);
				tw.WriteLine(string.Empty);
				
			}
		}
	}
	
	protected float CalculateAverageDifficultyThisRound()
	{
		float totalDifficulty = 0f;
		float averageDifficulty = 0f;
		
		// Returns 0 when no difficulties were recorded.
		if(_difficultiesPulledThisRound.Count > 0)
		{
			for(int i = 0; i < _difficultiesPulledThisRound.Count; i++)
			{
				totalDifficulty += _difficultiesPulledThisRound[i];
			}
			
			averageDifficulty = totalDifficulty/_difficultiesPulledThisRound.Count;
		}
		
		return averageDifficulty;
	}

	public static string GetDifficultyDataLogDirectory()
	{
		return Application.persistentDataPath;
	}

	public static DifficultyManager Singleton()
	{
		// Null before Init and after Cleanup.
		return _singleton;
	}
}
