/*
 * Keeps one game mode's player records in memory, loads them through PlayerDataSerializer on Init,
 * and tracks two values derived from them: the newest lastModified time and the highest player ID.
 * Init has to run first, because _playerDataList stays null until LoadSavedPlayerData assigns it.
 * Only GetPlayerCount allows for that null. Selecting an active player pushes its ID to
 * ReconstructionAbstractionHelper and records whether it is the first activation this session.
 * Clearing and clobbering reset all in-memory state and delete the mode's serialized files;
 * clobbering then writes the replacement list back to disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[System.Serializable]
public class PlayerDataListWrapper
{

    /// <summary>
    /// The mode whose saved files this wrapper reads and writes; every PlayerDataSerializer call
    /// passes it.
    /// </summary>
    protected GameMode _gameMode;

    //The list of player data
    protected List<PlayerData> _playerDataList;

    //The Player ID of the current active player (-1 for no active player)
    protected int _activePlayerID = -1;

    //The most recent modification time of any player's selfie
    protected DateTime _lastModifiedSelfiesTime;

    //The last generated player ID for a new player.
    //A new player gets an ID of 1 + _lastGeneratedID
    protected int _lastGeneratedID;
    
    //Set to true when the player manually clears their group data
    protected bool _groupDataHasBeenManuallyResetWhileConnected;
    
    //Set to true if the active player was identified for the first time in this session
    protected bool _activePlayerFirstTimeActiveInSession;

    //The player ID for all player data active in this session (since the game was started)
    protected List<int> _playerIDsActiveInSession = new List<int>();

    public ReadOnlyCollection<PlayerData> playerDataList
    {
        get
        {
            // The wrapper is a view over the live list, so later adds and removals show through
            // it, though callers cannot change the list themselves.
            return _playerDataList.AsReadOnly();
        }
    }

    public DateTime lastModifiedSelfiesTime
    {
        get
        {
            return _lastModifiedSelfiesTime;
        }
    }

    public int lastGeneratedID
    {
        get
        {
            return _lastGeneratedID;
        }
    }

    public bool groupDataHasBeenManuallyResetWhileConnected
    {
        get
        {
            return _groupDataHasBeenManuallyResetWhileConnected;
        }
    }
    
    public bool activePlayerFirstTimeActiveInSession
    {
        get { return _activePlayerFirstTimeActiveInSession; }
    }

    public void Init(GameMode gameMode)
    {
        _gameMode = gameMode;
        LoadSavedPlayerData();
    }

    protected void LoadSavedPlayerData()
    {
        _playerDataList = PlayerDataSerializer.DeserializePlayerData(_gameMode);

        //If saved data was found
        if (_playerDataList != null)
        {
            // A saved list that is present but empty still comes through here;
            // GetPlayerDataListValues logs an error and leaves the ID at -1 and the time at its
            // default.
            GetPlayerDataListValues(_playerDataList, out _lastModifiedSelfiesTime, out _lastGeneratedID);
        }
        else //Restart
        {
            _lastModifiedSelfiesTime = new DateTime();

            _playerDataList = new List<PlayerData>();

            // Starting at -1 means the first new player gets ID 0 under the 1 + _lastGeneratedID
            // rule.
            SetLastGeneratedID(-1);
        }
    }

    public void LoadAllPlayerTextures()
    {
        for (int i = 0; i < _playerDataList.Count; i++)
        {
            _playerDataList[i].LoadSelfieTexture();
        }
    }

    public void UnloadAllPlayerTextures()
    {
        for (int i = 0; i < _playerDataList.Count; i++)
        {
            _playerDataList[i].UnloadSelfieTexture();
        }
    }

    public void ClearPlayerDataWithTheseIDs(List<int> playerIDList)
    {
        // Walking backward means RemoveAt only shifts entries that have already been checked.
        for (int i = _playerDataList.Count - 1; i >= 0; --i) {

            if (playerIDList.Contains(_playerDataList[i].playerID)) {
                // The photo object is destroyed along with its record; passing true allows this
                // even when the photo is an asset.
                UnityEngine.Object.DestroyImmediate(_playerDataList[i].playerPhoto, true);
                _playerDataList.RemoveAt(i);
            }

        }
    }

    /// <summary>
    /// Finds the newest lastModified and the largest playerID in a single pass, independently of
    /// each other. For IDs 3, 7, 5 it returns 7. Null or empty input logs an error and returns the
    /// defaults set below.
    /// </summary>
    protected void GetPlayerDataListValues(List<PlayerData> playerDataList, out DateTime lastModifiedTime, out int lastGeneratedPlayerID)
    {
        lastModifiedTime = new DateTime();
        lastGeneratedPlayerID = -1;

        if (playerDataList == null)
        {
            Debug.LogError("Null Player Data List");
            return;
        }

        if (playerDataList.Count == 0)
        {
            Debug.LogError("Player Data List is empty");
            return;
        }

        for (int i = 0; i < playerDataList.Count; i++)
        {
            // The first element seeds both running maxima, so every later comparison is against a
            // real entry.
            if (i == 0)
            {
                lastModifiedTime = playerDataList[i].lastModified;
            }
            else
            {
                if (playerDataList[i].lastModified > lastModifiedTime)
                {
                    lastModifiedTime = playerDataList[i].lastModified;
                }
            }

            if (i == 0)
            {
                lastGeneratedPlayerID = playerDataList[i].playerID;
            }
            else
            {
                if (playerDataList[i].playerID > lastGeneratedPlayerID)
                {
                    lastGeneratedPlayerID = playerDataList[i].playerID;
                }
            }
        }
    }

    protected void SetLastGeneratedID(int id)
    {
        _lastGeneratedID = id;
    }
    
    public void SetLastModifiedSelfiesTime(DateTime timeModified)
    {
        _lastModifiedSelfiesTime = timeModified;
    }

    public void SetActivePlayer_Internal(int activePlayerID)
    {
        _activePlayerID = activePlayerID;

        // The ID is stored under this wrapper's mode, but the save targets whichever mode is
        // current, and the two can differ.
        ReconstructionAbstractionHelper.SetPlayerID(_gameMode, activePlayerID);
        ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);

        // The flag is true only the first time an ID becomes active after start-up or after
        // ResetPlayerDataValues; reactivating the same ID sets it to false.
        if (!_playerIDsActiveInSession.Contains(_activePlayerID))
        {
            _playerIDsActiveInSession.Add(_activePlayerID);
            _activePlayerFirstTimeActiveInSession = true;
        }
        else
        {
            _activePlayerFirstTimeActiveInSession = false;
        }
    }

    public bool ConfirmNewPlayer_Internal(PlayerData tempPlayerData)
    {
        // If the list already contains this entry, the method returns false and changes neither
        // the list nor the last ID.
        if (!_playerDataList.Contains(tempPlayerData))
        {
            _playerDataList.Add(tempPlayerData);
            // The last ID is set to the new player's ID, not to the larger of the two.
            SetLastGeneratedID(tempPlayerData.playerID);
            return true;
        }

        return false;
    }

    public void ClearAllPlayers_Internal(bool manualResetWhileConnected)
    {
        ResetPlayerDataValues();

        _groupDataHasBeenManuallyResetWhileConnected = manualResetWhileConnected;
        PlayerDataSerializer.DeleteSerializedPlayerDataFiles(_gameMode);
    }

    public void ResetManualResetBool()
    {
        _groupDataHasBeenManuallyResetWhileConnected = false;
    }

    protected void ResetPlayerDataValues()
    {
        // Textures are unloaded before Clear, because once the list is cleared it no longer holds
        // the entries that own them.
        UnloadAllPlayerTextures();
        _playerDataList.Clear();
        _lastModifiedSelfiesTime = new DateTime();
        SetLastGeneratedID(-1);
        _activePlayerID = -1;
        _playerIDsActiveInSession.Clear();
        _activePlayerFirstTimeActiveInSession = false;
    }

    public PlayerData GetActivePlayerData()
    {
        return GetPlayerDataFromID(_activePlayerID);
    }

    public PlayerData GetPlayerDataFromID(int playerID)
    {
        // Find returns the first entry with a matching ID, or null; a null result is logged and
        // then returned to the caller.
        PlayerData playerData = _playerDataList.Find((PlayerData player) =>
        {
            return player.playerID == playerID;
        });

        if (playerData == null) {
            Debug.LogErrorFormat("Could not find player data with id {0}", playerID);
        }

        return playerData;
    }

    public ReadOnlyCollection<PlayerData> GetPlayerDataListFromIDList(List<int> playerIDList)
    {
        List<PlayerData> returnList = new List<PlayerData>();
        for (int i = 0; i < _playerDataList.Count; i++)
        {
            // The result follows the stored list's order, not the order of playerIDList, and any
            // ID with no stored record is skipped without a message.
            if (playerIDList.Contains(_playerDataList[i].playerID))
            {
                returnList.Add(_playerDataList[i]);
            }
        }
        return returnList.AsReadOnly();
    }

    public void ClobberAndSerializePlayerData(List<PlayerData> players)
    {
        ResetPlayerDataValues();
        PlayerDataSerializer.DeleteSerializedPlayerDataFiles(_gameMode);

        // The caller's list object itself becomes the stored list, so later changes through either
        // reference affect both.
        _playerDataList = players;
        GetPlayerDataListValues(_playerDataList, out _lastModifiedSelfiesTime, out _lastGeneratedID);

        PlayerDataSerializer.SerializePlayerDataList(_gameMode, _playerDataList);

        //If clobbered data is from the current game mode, reload textures
        if (ModeManager.Singleton().currentMode == _gameMode)
        {
            LoadAllPlayerTextures();
        }
    }

    public PlayerData SerializeActivePlayer_Internal()
    {
        // With no matching active player (for example ID -1), the lookup logs an error, nothing is
        // written, and the method returns null.
        PlayerData activePlayerData = GetActivePlayerData();

        if (activePlayerData != null)
        {
            PlayerDataSerializer.SerializeIndividualPlayerData(_gameMode, activePlayerData);
        }

        return activePlayerData;
    }

    public int GetPlayerCount()
    {
        // The list is still null before Init, so this returns 0 instead of throwing.
        if (_playerDataList != null)
        {
            return _playerDataList.Count;
        }
        else
        {
            return 0;
        }
    }
}
