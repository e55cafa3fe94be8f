using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the competitive match record (CompetitiveModeData): teams, rounds, scores, whose turn,
/// the screen to rebuild and the reconnect values. Each device keeps its own record; the callers
/// send changes across. Every change stamps the record's modified time, which decides which
/// device's record wins a reconnect, and marks it for the next save attempt in Update.
/// Team definitions and round players are cached from the record's IDs; after an override they are
/// looked up again by InitializeDataFromExternalOverride, once the players have been synced.
/// </summary>
public class CompetitiveModeManager
{
    protected CompetitiveModeData _data;
    protected TeamDefinition _teamA;
    protected TeamDefinition _teamB;
    protected PlayerData _currentRoundPlayerDataTeamA;
    protected PlayerData _currentRoundPlayerDataTeamB;
    protected bool _unsavedChanges;
    protected float _timeSinceSaveAttempt;
    protected static CompetitiveModeManager _singleton;

    public TeamDefinition teamA { get { return _teamA; } }
    public TeamDefinition teamB { get { return _teamB; } }
    public TeamIndex currentTeamIndex { get { return _data.currentTeamIndex; } }
    public TeamIndex whoseTurnToChoosePack { get { return _data.whoseTurnToChoosePack; } }
    public int currentRoundIndex { get { return _data.currentRoundIndex; } }

    #region Lifecycle

    /// <summary>
    /// Loads the saved match; the save utility already drops an expired or incompatible one.
    /// </summary>
    public void Init()
    {
        _singleton = this;
        bool freshSaveData;
        bool deletedSaveData;
        _data = CompetitiveModeDataSaveUtility.LoadData(out freshSaveData, out deletedSaveData);
        InitializeDataFromExternalOverride();
    }

    /// <summary>
    /// Writes pending changes (gameplay data changes often) at most once per saveAttemptInterval.
    /// </summary>
    public void Update(float deltaTime)
    {
        _timeSinceSaveAttempt += deltaTime;
        if (_unsavedChanges && _timeSinceSaveAttempt >= MainController.Singleton().competitiveModeConfig.saveAttemptInterval)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Writes a match that can be rebuilt and returns true; otherwise deletes any old save, so a
    /// reset or finished match does not come back on the next start, and returns false.
    /// </summary>
    public bool SaveData()
    {
        _unsavedChanges = false;
        _timeSinceSaveAttempt = 0f;

        if (ValidForReconstruction())
        {
            CompetitiveModeDataSaveUtility.SaveData(_data);
            return true;
        }

        CompetitiveModeDataSaveUtility.DeleteSaveData();
        return false;
    }

    /// <summary>
    /// Starts a new record. True also clears the reconnect values (giving up on a reconnect);
    /// false keeps them, for a caller that is about to set the role and target itself.
    /// </summary>
    public void ResetCompetitiveModeData(bool resetReconnectValues = true)
    {
        CompetitiveModeData newData = new CompetitiveModeData();
        if (!resetReconnectValues)
        {
            if (_data.unexpectedDisconnect)
            {
                newData.HandleUnexpectedDisconnect(_data.targetDeviceID, _data.deviceRole);
            }
            else
            {
                newData.SetDeviceRoleAndTargetDeviceID(_data.deviceRole, _data.targetDeviceID);
            }
        }

        _data = newData;
        InitializeDataFromExternalOverride();
        SaveData();
    }

    /// <summary>
    /// Takes a whole record, e.g. the other device's. Its modified time is kept as it is.
    /// </summary>
    public void OverrideCompetitiveModeData(CompetitiveModeData data)
    {
        _data = data;
        if (_data.gameplayReconstructionData == null)
        {
            _data.gameplayReconstructionData = new GameplayReconstructionData();
        }
    }

    public void InitializeDataFromExternalOverride()
    {
        _teamA = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(_data.teamAID);
        _teamB = MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(_data.teamBID);
        _currentRoundPlayerDataTeamA = FindPlayer(_data.currentRoundTeamAPlayerID);
        _currentRoundPlayerDataTeamB = FindPlayer(_data.currentRoundTeamBPlayerID);
    }

    public CompetitiveModeData.NetworkStruct GetNetworkSendableCompetitiveModeData()
    {
        return new CompetitiveModeData.NetworkStruct(_data);
    }

    /// <summary>
    /// A record can be rebuilt once it has a screen and has been changed since it was created.
    /// </summary>
    public bool ValidForReconstruction()
    {
        return _data.competitiveModeScreen != CompetitiveModeScreen.None && !_data.freshData;
    }

    public DateTime GetLastTimeDataModified()
    {
        return _data.lastTimeDataModified;
    }

    public DateTime GetLastTimePlayersModified()
    {
        return _data.lastTimePlayersModified;
    }

    public void SetLastTimePlayersModified(DateTime timeModified)
    {
        _data.SetLastTimePlayersModified(timeModified);
        _unsavedChanges = true;
    }

    protected void DataModified()
    {
        _data.DataModified();
        _unsavedChanges = true;
    }

    #endregion

    #region Reconnect

    public void HandleUnexpectedDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? deviceRole)
    {
        string targetDeviceID = deviceOption != null ? deviceOption.deviceID : _data.targetDeviceID;
        _data.HandleUnexpectedDisconnect(targetDeviceID, deviceRole.HasValue ? deviceRole.Value : _data.deviceRole);
        SaveData();
    }

    public void HandleReconstructed()
    {
        _data.HandleReconstructed();
    }

    public void ResetReconnectValues()
    {
        _data.ResetReconnectValues();
    }

    public void SetDeviceRoleAndTargetDeviceID(SOLBEZODeviceRole deviceRole, string targetDeviceID)
    {
        _data.SetDeviceRoleAndTargetDeviceID(deviceRole, targetDeviceID);
    }

    public SOLBEZODeviceRole GetCachedDeviceRole()
    {
        return _data.deviceRole;
    }

    public bool GetUnexpectedDisconnect()
    {
        return _data.unexpectedDisconnect;
    }

    public CompetitiveModeScreen GetCachedCompetitiveModeScreen()
    {
        return _data.competitiveModeScreen;
    }

    public void SetCachedCompetitiveModeScreen(CompetitiveModeScreen screen)
    {
        _data.competitiveModeScreen = screen;
        DataModified();
    }

    #endregion

    #region Teams

    public void SetTeams(TeamId teamAID, TeamId teamBID)
    {
        SetTeams(MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamAID),
                 MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamBID));
    }

    public void SetTeams(TeamDefinition teamA, TeamDefinition teamB)
    {
        _teamA = teamA;
        _teamB = teamB;
        _data.teamAID = teamA.teamId;
        _data.teamBID = teamB.teamId;
        DataModified();
    }

    /// <summary>
    /// Returns the two teams in a random order; the first one plays first.
    /// </summary>
    public TeamDefinition[] RandomizeTeamOrder(TeamDefinition teamA, TeamDefinition teamB)
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            return new[] { teamA, teamB };
        }

        return new[] { teamB, teamA };
    }

    public TeamDefinition GetTeamDefintionFromIndex(TeamIndex teamIndex)
    {
        return teamIndex == TeamIndex.TeamA ? _teamA : _teamB;
    }

    public TeamIndex GetTeamIndexFromTeamDefinition(TeamDefinition team)
    {
        return team == _teamA ? TeamIndex.TeamA : TeamIndex.TeamB;
    }

    public TeamDefinition GetCurrentTeamDefinition()
    {
        return GetTeamDefintionFromIndex(_data.currentTeamIndex);
    }

    public TeamDefinition GetOtherTeam(TeamDefinition team)
    {
        return team == _teamA ? _teamB : _teamA;
    }

    public TeamIndex GetOtherTeamIndex(TeamIndex teamIndex)
    {
        return teamIndex == TeamIndex.TeamA ? TeamIndex.TeamB : TeamIndex.TeamA;
    }

    public void SetCurrentTeamIndex(TeamIndex teamIndex)
    {
        _data.currentTeamIndex = teamIndex;
        DataModified();
    }

    public void SetWhoseTurnToChoosePack(TeamIndex teamIndex)
    {
        _data.whoseTurnToChoosePack = teamIndex;
        DataModified();
    }

    public void FlipWhoseTurnToChoosePack()
    {
        SetWhoseTurnToChoosePack(GetOtherTeamIndex(_data.whoseTurnToChoosePack));
    }

    public List<int> GetTeamPlayerIDs(TeamIndex teamIndex)
    {
        return teamIndex == TeamIndex.TeamA ? _data.teamAPlayerIDs : _data.teamBPlayerIDs;
    }

    public List<int> GetCurrentTeamPlayerIDs()
    {
        return GetTeamPlayerIDs(_data.currentTeamIndex);
    }

    /// <summary>
    /// A new player joins the team that is currently picking players.
    /// </summary>
    public void AddPlayerIDToCurrentTeam(int playerID, DateTime playerLastModified)
    {
        List<int> playerIDs = GetCurrentTeamPlayerIDs();
        if (!playerIDs.Contains(playerID))
        {
            playerIDs.Add(playerID);
        }

        if (playerLastModified > _data.lastTimePlayersModified)
        {
            _data.SetLastTimePlayersModified(playerLastModified);
        }

        DataModified();
    }

    public PlayerData GetCurrentRoundPlayerData(TeamIndex teamIndex)
    {
        return teamIndex == TeamIndex.TeamA ? _currentRoundPlayerDataTeamA : _currentRoundPlayerDataTeamB;
    }

    public void SetCurrentRoundPlayerData(TeamIndex teamIndex, PlayerData playerData)
    {
        int playerID = playerData != null ? playerData.playerID : -1;
        if (teamIndex == TeamIndex.TeamA)
        {
            _currentRoundPlayerDataTeamA = playerData;
            _data.currentRoundTeamAPlayerID = playerID;
        }
        else
        {
            _currentRoundPlayerDataTeamB = playerData;
            _data.currentRoundTeamBPlayerID = playerID;
        }

        DataModified();
    }

    protected PlayerData FindPlayer(int playerID)
    {
        return playerID == -1 ? null : PlayerDataManager.Singleton().GetPlayerDataFromID(GameMode.Competitive, playerID);
    }

    #endregion

    #region Rounds and Scores

    public void SetCurrentRoundIndex(int roundIndex)
    {
        _data.currentRoundIndex = roundIndex;
        DataModified();
    }

    public void IncrementCurrentRound()
    {
        SetCurrentRoundIndex(_data.currentRoundIndex + 1);
    }

    public int GetTeamCurrentRoundScore(TeamIndex teamIndex)
    {
        return GetCurrentRoundScores().GetTeamScore(teamIndex);
    }

    /// <summary>
    /// The entry is replaced, not changed, so copies of the record made earlier keep their scores.
    /// </summary>
    public void SetTeamRoundScore(int score, TeamIndex teamIndex)
    {
        CompetitiveModeScoreData roundScores = CopyScores(GetCurrentRoundScores());
        roundScores.SetTeamScore(teamIndex, score);
        _data.roundScoresList[_data.currentRoundIndex] = roundScores;
        DataModified();
    }

    public void SetCurrentTeamRoundScore(int score)
    {
        SetTeamRoundScore(score, _data.currentTeamIndex);
    }

    /// <summary>
    /// The higher round score wins the round; null is a tie.
    /// </summary>
    public TeamDefinition GetWinningTeamCurrentRound()
    {
        CompetitiveModeScoreData roundScores = GetCurrentRoundScores();
        if (roundScores.scoreTeamA > roundScores.scoreTeamB)
        {
            return _teamA;
        }
        else if (roundScores.scoreTeamB > roundScores.scoreTeamA)
        {
            return _teamB;
        }

        return null;
    }

    /// <summary>
    /// Returns a copy; changing it does not change the record.
    /// </summary>
    public CompetitiveModeScoreData GetMatchScores()
    {
        return CopyScores(_data.matchScores);
    }

    public void SetMatchScores(CompetitiveModeScoreData matchScores)
    {
        _data.matchScores = CopyScores(matchScores);
        DataModified();
    }

    /// <summary>
    /// A tied round gives each team a point, except the point that would win the match: a match
    /// can't be won from a tie, so a team one point from winning keeps its score.
    /// </summary>
    public CompetitiveModeScoreData GetMatchScoresUpdatedForTie()
    {
        CompetitiveModeScoreData matchScores = GetMatchScores();
        int roundsToWin = MainController.Singleton().competitiveModeConfig.roundsToWin;
        if (matchScores.scoreTeamA + 1 < roundsToWin)
        {
            matchScores.scoreTeamA++;
        }
        if (matchScores.scoreTeamB + 1 < roundsToWin)
        {
            matchScores.scoreTeamB++;
        }

        return matchScores;
    }

    /// <summary>
    /// The team that has reached roundsToWin, or null while the match goes on.
    /// </summary>
    public TeamDefinition GetMatchWinnerFromScores(CompetitiveModeScoreData matchScores)
    {
        int roundsToWin = MainController.Singleton().competitiveModeConfig.roundsToWin;
        if (matchScores.scoreTeamA >= roundsToWin)
        {
            return _teamA;
        }
        else if (matchScores.scoreTeamB >= roundsToWin)
        {
            return _teamB;
        }

        return null;
    }

    public TeamDefinition GetMatchWinner()
    {
        return GetMatchWinnerFromScores(_data.matchScores);
    }

    public void SetRoundEndData(CompetitiveModeScoreData matchScores, int currentRoundIndex, TeamIndex whoseTurnToChoosePack, CompetitiveModeScreen nextScreen)
    {
        _data.matchScores = CopyScores(matchScores);
        _data.currentRoundIndex = currentRoundIndex;
        _data.whoseTurnToChoosePack = whoseTurnToChoosePack;
        _data.competitiveModeScreen = nextScreen;
        DataModified();
    }

    public void SetGameOverData(CompetitiveModeScoreData matchScores, CompetitiveModeScreen nextScreen)
    {
        _data.matchScores = CopyScores(matchScores);
        _data.competitiveModeScreen = nextScreen;
        DataModified();
    }

    /// <summary>
    /// Adds empty entries up to the current round, so every round has scores.
    /// </summary>
    protected CompetitiveModeScoreData GetCurrentRoundScores()
    {
        while (_data.roundScoresList.Count <= _data.currentRoundIndex)
        {
            _data.roundScoresList.Add(new CompetitiveModeScoreData());
        }

        return _data.roundScoresList[_data.currentRoundIndex];
    }

    protected static CompetitiveModeScoreData CopyScores(CompetitiveModeScoreData scores)
    {
        return new CompetitiveModeScoreData() { scoreTeamA = scores.scoreTeamA, scoreTeamB = scores.scoreTeamB };
    }

    #endregion

    #region Gameplay Reconstruction

    public GameplayReconstructionData.NetworkStruct GetGameplayReconstructionData()
    {
        return new GameplayReconstructionData.NetworkStruct(_data.gameplayReconstructionData);
    }

    /// <summary>
    /// Like the casual manager: setting gameplay data also makes gameplay the screen to rebuild.
    /// </summary>
    public void SetGameplayData(float timeLeft, int lastWordID, int score, int phrasesSkipped, int packID)
    {
        _data.competitiveModeScreen = CompetitiveModeScreen.Gameplay;
        _data.gameplayReconstructionData.timeLeftInRound = timeLeft;
        _data.gameplayReconstructionData.lastWordEntryID = lastWordID;
        _data.gameplayReconstructionData.score = score;
        _data.gameplayReconstructionData.phrasesSkipped = phrasesSkipped;
        _data.packID = packID;
        DataModified();
    }

    public void SetGameplayLastWordEntryID(int lastWordEntryID)
    {
        _data.gameplayReconstructionData.lastWordEntryID = lastWordEntryID;
        DataModified();
    }

    public void SetGameplayScore(int score)
    {
        _data.gameplayReconstructionData.score = score;
        DataModified();
    }

    public void SetGameplayTimeLeftInRound(float timeLeft)
    {
        _data.gameplayReconstructionData.timeLeftInRound = timeLeft;
        DataModified();
    }

    public void SetIsIntro(bool isIntro)
    {
        _data.gameplayReconstructionData.isIntroCountdown = isIntro;
        DataModified();
    }

    public GameplayTestMode GetGameplayTestMode()
    {
        return _data.gameplayReconstructionData.gameplayTestMode;
    }

    public void SetGameplayTestMode(GameplayTestMode gameplayTestMode)
    {
        _data.gameplayReconstructionData.gameplayTestMode = gameplayTestMode;
        DataModified();
    }

    public int GetReconstructionPackID()
    {
        return _data.packID;
    }

    public void SetReconstructionPackID(int packID)
    {
        _data.packID = packID;
        DataModified();
    }

    public int GetReconstructionEmojiCount()
    {
        return _data.gameplayReconstructionData.emojisUsed.Count;
    }

    public void AddEmojiToList(EmojiDatabaseEntry emoji)
    {
        _data.gameplayReconstructionData.emojisUsed.Add(emoji);
        DataModified();
    }

    public void RemoveEmojiFromEndOfList()
    {
        ListHelper.Pop(_data.gameplayReconstructionData.emojisUsed);
        DataModified();
    }

    public void ResetReconstructionEmoji()
    {
        _data.gameplayReconstructionData.emojisUsed.Clear();
        DataModified();
    }

    public void SetFillerKeyboardEmojis(List<EmojiDatabaseEntry> entries)
    {
        _data.gameplayReconstructionData.fillerKeyboardEmojis = entries;
        DataModified();
    }

    public void SetFillerKeyboardEmojis(EmojiDatabaseEntry_NetworkStruct[] entries)
    {
        SetFillerKeyboardEmojis(GameplayReconstructionData.ConvertNetworkStructEmojiArrayToList(entries));
    }

    public EmojiDatabaseEntry_NetworkStruct[] GetFillerKeyboardEmojis()
    {
        return GameplayReconstructionData.ConvertEmojiListToNetworkStructArray(_data.gameplayReconstructionData.fillerKeyboardEmojis);
    }

    /// <summary>
    /// Clears what only the finished round needed, as the casual manager does.
    /// </summary>
    public void SetReconstructionDataForEndOfRound()
    {
        _data.gameplayReconstructionData.emojisUsed = new List<EmojiDatabaseEntry>();
        _data.gameplayReconstructionData.fillerKeyboardEmojis = new List<EmojiDatabaseEntry>();
        _data.gameplayReconstructionData.lastWordEntryID = 0;
        _data.gameplayReconstructionData.score = 0;
        _data.gameplayReconstructionData.phrasesSkipped = 0;
        _data.gameplayReconstructionData.isIntroCountdown = false;
        DataModified();
    }

    #endregion

    public static CompetitiveModeManager Singleton()
    {
        return _singleton;
    }
}
