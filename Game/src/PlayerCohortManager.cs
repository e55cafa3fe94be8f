/*
 * Tracks how many games and rounds the player has finished and derives a cohort from the number of
 * qualified games, meaning games that reached three finished rounds. All counters live in
 * AnalyticsManager prefs: Init loads them, and each change is written back. NewGameID restarts the
 * per-game round count, and RoundFinished advances it and recomputes the cohort.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCohortManager
{
	#region Enums
    /// <summary>
    /// Ordered by engagement; these numeric values are what the pref stores.
    /// </summary>
    public enum PlayerCohort
    {
        NonPlayer = 0,
        BasicPlayer = 1,
        DedicatedPlayer = 2
    }
	#endregion Enums


	#region Player Cohort Method Variables
	// Stats
    protected int _totalGameIDCount;
    protected int _totalRoundsFinished;
    protected int _qualifiedGameIDCount;

    protected int _roundsFinishedThisGame;
    
    // Cohort
    protected PlayerCohort _playerCohort;

    // Getters
    public int totalGameIDCount { get { return _totalGameIDCount; } }
    public int totalRoundsFinished { get { return _totalRoundsFinished; } }
    public int qualifiedGameIDCount { get { return _qualifiedGameIDCount; } }
    public PlayerCohort playerCohort { get { return _playerCohort; } }
	#endregion Player Cohort Method Variables


    #region Constructor and singleton
    public PlayerCohortManager() { }

    public void Init()
    {
        _totalGameIDCount = AnalyticsManager.Singleton().totalGameIDCountPref.LoadValue();
        _totalRoundsFinished = AnalyticsManager.Singleton().totalRoundsFinishedPref.LoadValue();
        _qualifiedGameIDCount = AnalyticsManager.Singleton().qualifiedGameIDCountPref.LoadValue();

        _roundsFinishedThisGame = AnalyticsManager.Singleton().roundsFinishedThisGamePref.LoadValue();

        bool didLoad;
        // didLoad false means no saved cohort, and that case is treated as a change so
        // AnalyticsManager reports the starting cohort.
        _playerCohort = (PlayerCohort)AnalyticsManager.Singleton().playerCohortPref.LoadValue(out didLoad);
        // If the pref loaded correctly, then don't count this as a change, which will ensure this customer property is not sent to Delta
        if(!didLoad) { AnalyticsManager.Singleton().PlayerCohortChanged(); }

        _singleton = this;
    }


    protected static PlayerCohortManager _singleton;
    public static PlayerCohortManager Singleton() { return _singleton; }
    #endregion Constructor and singleton


    #region Player Method 
    public void NewGameID()
    {
        // Resetting the per-game count lets the next three finished rounds qualify the new game.
        _roundsFinishedThisGame = 0;
        AnalyticsManager.Singleton().roundsFinishedThisGamePref.SetValue(_roundsFinishedThisGame);

        // Update total info
        _totalGameIDCount++;
        AnalyticsManager.Singleton().totalGameIDCountPref.SetValue(_totalGameIDCount);

        PlayerPrefsHelper.SavePlayerPrefsIfDirty();
    }

    public void RoundFinished(out bool playerCohortChanged)
    {
        // Update track vars
        int prevRoundsFinishedThisGame = _roundsFinishedThisGame;
        _roundsFinishedThisGame++;
        AnalyticsManager.Singleton().roundsFinishedThisGamePref.SetValue(_roundsFinishedThisGame);

        // Update total vars
        _totalRoundsFinished++;
        AnalyticsManager.Singleton().totalRoundsFinishedPref.SetValue(_totalRoundsFinished);

        // If this round brought the total received round count to three, this is now a qualifiedGameID
        if(prevRoundsFinishedThisGame < 3 && _roundsFinishedThisGame >= 3)
        {
            // Checking the crossing rather than a count of three or more counts each game once;
            // rounds four, five and later leave the qualified count unchanged.
            _qualifiedGameIDCount++;
            AnalyticsManager.Singleton().qualifiedGameIDCountPref.SetValue(_qualifiedGameIDCount);
        }

        PlayerCohort prevCohort = _playerCohort;
        // Qualified counts of 0, 1 and 2 give NonPlayer, BasicPlayer and DedicatedPlayer; anything
        // above 2 stays DedicatedPlayer.
        _playerCohort = DetermineCohort(_qualifiedGameIDCount);
        if(prevCohort != _playerCohort)
        {
            playerCohortChanged = true;
            // Only a change is saved; an unchanged cohort leaves the pref alone and reports false.
            AnalyticsManager.Singleton().playerCohortPref.SetValue((int)_playerCohort);

            // A lower cohort is still saved but reported to Crashlytics, since the qualified count
            // only grows in this class.
            if(prevCohort > _playerCohort)
            {
                CrashlyticsManager.LogException("Invalid PlayerCohort Change", "Old cohort was " + prevCohort + " and now our new cohort is " + _playerCohort);
            }
        }
        else
        {
            playerCohortChanged = false;
        }

        // Flushes prefs once, after all the SetValue calls above.
        PlayerPrefsHelper.SavePlayerPrefsIfDirty();
    }

    protected PlayerCohort DetermineCohort(int qualifiedGames)
    {
        if(qualifiedGames >= 2)
        {
            return PlayerCohort.DedicatedPlayer;
        }
        else if(qualifiedGames >= 1)
        {
            return PlayerCohort.BasicPlayer;
        }
        else
        {
            return PlayerCohort.NonPlayer;
        }
    }
	#endregion Player Method 
}
