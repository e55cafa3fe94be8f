/*
 * Keeps one mutable CasualModeReconstructionData for the current session behind a static instance,
 * with getters and setters over its fields and its nested gameplay data. Init must run before any
 * other member, because it publishes the instance that Singleton returns and creates the session
 * data the accessors dereference. Data comes in either as a plain object or as a NetworkStruct
 * that SetData converts back. It leaves through GetNetworkSendableData or
 * GetGameplayReconstructionData, which build fresh snapshots. The _shouldReconstruct flag lives
 * outside the session data, so ResetReconstructionData and both SetData overloads leave it
 * unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CasualModeReconstructionManager
{
    protected bool _shouldReconstruct;
    protected CasualModeReconstructionData _currentSessionData;
    /// <summary>
    /// Set only by Init. Singleton returns null until some instance has run Init, and a later Init
    /// call replaces the stored instance.
    /// </summary>
    protected static CasualModeReconstructionManager _singleton;

    public void Init()
    {
        _singleton = this;
        _shouldReconstruct = false;
        _currentSessionData = new CasualModeReconstructionData();
    }

    /// <summary>
    /// Returns a plain data structure for our reconstruction data
    /// </summary>
    public CasualModeReconstructionData.NetworkStruct GetNetworkSendableData()
    {
        // The snapshot gets new emoji arrays, so later changes to the session's lists do not alter
        // what was returned.
        return new CasualModeReconstructionData.NetworkStruct(_currentSessionData);
    }

    /// <summary>
    /// Sets CasualMode's reconstruction data.
    /// </summary>
    /// <param name="data">Data to set _currentSessionData to after converting it back into a CasualModeReconstructionData object.</param>
    public void SetData(CasualModeReconstructionData.NetworkStruct data)
    {
        // Replaces the whole session, including the gameplay block; a null emoji array in the
        // struct leaves the matching list null.
        _currentSessionData = new CasualModeReconstructionData(data);
    }

    public void SetData(CasualModeReconstructionData data)
    {
        // Stores the caller's object itself, so later setters on this manager also change that
        // object, and the reverse holds too.
        _currentSessionData = data;
    }

    public CasualModeReconstructionScreen GetReconstructionScreen()
    {
        return _currentSessionData.reconstructionScreen;
    }

    public void SetReconstructionScreen(CasualModeReconstructionScreen reconstructionScreen)
    {
        _currentSessionData.reconstructionScreen = reconstructionScreen;
    }

    /// <summary>
    /// Returns a network sendable instance of our serialized gameplay data
    /// </summary>
    public GameplayReconstructionData.NetworkStruct GetGameplayReconstructionData()
    {
        return new GameplayReconstructionData.NetworkStruct(_currentSessionData.gameplayData);
    }

    public int GetReconstructionEmojiCount()
    {
        // Reads the list count directly, so emojisUsed must be non-null here.
        return _currentSessionData.gameplayData.emojisUsed.Count;
    }

    public string GetTargetDeviceID()
    {
        return _currentSessionData.targetDeviceID;
    }

    public void SetTargetDeviceID(string deviceID)
    {
        _currentSessionData.targetDeviceID = deviceID;
    }

    public void SetPlayerID(int playerID)
    {
        _currentSessionData.playerID = playerID;
    }

    public int GetPlayerID()
    {
        return _currentSessionData.playerID;
    }

    public void SetPackID(int packID)
    {
        _currentSessionData.packID = packID;
    }

    public int GetPackID()
    {
        return _currentSessionData.packID;
    }

    public void SetIsRandomPack(bool isRandomPack)
    {
        _currentSessionData.isRandomPack = isRandomPack;
    }

    public bool GetIsRandomPack()
    {
        return _currentSessionData.isRandomPack;
    }

    public GameplayTestMode GetGameplayTestMode()
    {
        return _currentSessionData.gameplayData.gameplayTestMode;
    }

    public void SetGameplayTestMode(GameplayTestMode gameplayTestMode)
    {
        _currentSessionData.gameplayData.gameplayTestMode = gameplayTestMode;
    }

    /// <summary>
    /// Sets our needed gameplay data for reconstruction
    /// </summary>
    public void SetGameplayData(float timeLeft, int lastWordID, int score, int phrasesSkipped, int packID, bool isRandomPack, int playerID)
    {
        // Marks the screen as Gameplay, then overwrites the round values and the pack and player
        // fields. The emoji lists, isIntroCountdown and gameplayTestMode are left as they were.
        _currentSessionData.reconstructionScreen = CasualModeReconstructionScreen.Gameplay;
        _currentSessionData.gameplayData.timeLeftInRound = timeLeft;
        _currentSessionData.gameplayData.lastWordEntryID = lastWordID;
        _currentSessionData.gameplayData.score = score;
        _currentSessionData.gameplayData.phrasesSkipped = phrasesSkipped;
        _currentSessionData.packID = packID;
        _currentSessionData.isRandomPack = isRandomPack;
        _currentSessionData.playerID = playerID;
    }

    public void SetFillerKeyboardEmojis(List<EmojiDatabaseEntry> entries)
    {
        // Stores the list reference itself rather than a copy.
        _currentSessionData.gameplayData.fillerKeyboardEmojis = entries;
    }

    public void SetFillerKeyboardEmojis(EmojiDatabaseEntry_NetworkStruct[] entries)
    {
        // A null array converts to a null list, which is then stored.
        SetFillerKeyboardEmojis(GameplayReconstructionData.ConvertNetworkStructEmojiArrayToList(entries));
    }

    public EmojiDatabaseEntry_NetworkStruct[] GetFillerKeyboardEmojis()
    {
        return GameplayReconstructionData.ConvertEmojiListToNetworkStructArray(_currentSessionData.gameplayData.fillerKeyboardEmojis);
    }

    public void ResetReconstructionData()
    {
        // Starts a fresh default session. The new gameplay block rereads gameplayTestMode from
        // DebugConfig, and _shouldReconstruct is kept.
        _currentSessionData = new CasualModeReconstructionData();
    }

    public void SetIsIntro(bool disc)
    {
        _currentSessionData.gameplayData.isIntroCountdown = disc;
    }

    public void AddEmojiToList(EmojiDatabaseEntry emoji)
    {
        // The cap is read from TyperScreenConfig on every call, so that instance must exist before
        // any emoji is added.
        int maximumNumberOfEmoji = TyperScreenConfig.Singleton().maximumTypedEmoji;
        // A null list is reported rather than replaced, so the emoji is dropped.
        if (_currentSessionData.gameplayData.emojisUsed == null)
        {
            Debug.LogError("Reconstruction Session Data's Emoji Array Index is null");
        }
        else if (_currentSessionData.gameplayData.emojisUsed.Count >= maximumNumberOfEmoji) //if we already have the last index
        {
            // With a limit of 10, a count of 9 lets the next emoji in and raises the count to 10.
            // Any call after that lands here and only logs, leaving the list unchanged.
            Debug.LogError("Reconstruction Session Data's Emoji List Index is already greater than or equal to size limit of " + (maximumNumberOfEmoji - 1)
                + ". It is: " + _currentSessionData.gameplayData.emojisUsed.Count);
        }
        else
        {
            _currentSessionData.gameplayData.emojisUsed.Add(emoji);
        }
    }

    public void RemoveEmojiFromEndOfList()
    {
        // Removal is delegated to ListHelper.Pop, so what happens on an empty list depends on that
        // helper.
        ListHelper.Pop(_currentSessionData.gameplayData.emojisUsed);
    }

    public void ResetReconstructionEmoji()
    {
        // Clears in place, so any caller holding this list sees it emptied; the list must not be
        // null here.
        _currentSessionData.gameplayData.emojisUsed.Clear();
    }

    public void SetTimeLeftInRound(float timeLeft)
    {
        _currentSessionData.gameplayData.timeLeftInRound = timeLeft;
    }

    public void SetLastWordEntryID(int id)
    {
        _currentSessionData.gameplayData.lastWordEntryID = id;
    }

    public void SetScore(int score)
    {
        _currentSessionData.gameplayData.score = score;
    }

    public void SetPhrasesSkipped(int phrasesSkipped)
    {
        _currentSessionData.gameplayData.phrasesSkipped = phrasesSkipped;
    }

    public int GetPhrasesSkipped()
    {
        return _currentSessionData.gameplayData.phrasesSkipped;
    }

    // ============================
    // CasualModeReconstruction
    // ============================

    public void SetShouldReconstruct(bool shouldReconstruct)
    {
        _shouldReconstruct = shouldReconstruct;
    }

    public bool ShouldReconstruct()
    {
        return _shouldReconstruct;
    }

    public void SetDeviceRole(SOLBEZODeviceRole role)
    {
        _currentSessionData.deviceRole = role;
    }

    public SOLBEZODeviceRole GetDeviceRole()
    {
        return _currentSessionData.deviceRole;
    }

    public void SetGroupDataTimeCode(DateTime dateTime)
    {
        _currentSessionData.groupDataTime = dateTime;
    }

    public DateTime GetGroupDataTimeCode()
    {
        return _currentSessionData.groupDataTime;
    }

    /// <summary>
    /// Only needed for reconstruction screen specific data, rest of the defaults should be reused
    /// </summary>
    public void SetReconstructionDataForEndOfRound()
    {
        // New lists replace the old ones instead of clearing them, so a list passed earlier to
        // SetFillerKeyboardEmojis or SetData is left intact.
        _currentSessionData.gameplayData.emojisUsed = new List<EmojiDatabaseEntry>();
        _currentSessionData.gameplayData.fillerKeyboardEmojis = new List<EmojiDatabaseEntry>();
        _currentSessionData.gameplayData.lastWordEntryID = 0;
        _currentSessionData.gameplayData.score = 0;
        _currentSessionData.gameplayData.phrasesSkipped = 0;
        // timeLeftInRound, gameplayTestMode, the screen and the pack and player values are not
        // touched here and carry over.
        _currentSessionData.gameplayData.isIntroCountdown = false;
    }

    public void SetShouldShowAllPacksUnlockedPopup(bool value)
    {
        _currentSessionData.shouldShowAllPacksUnlockedPopup = value;
    }

    public bool GetShouldShowAllPacksUnlockedPopup()
    {
        return _currentSessionData.shouldShowAllPacksUnlockedPopup;
    }

    public static CasualModeReconstructionManager Singleton()
    {
        return _singleton;
    }
}
