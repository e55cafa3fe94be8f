/*
 * Holds the in-round state a device needs to resume Casual Mode gameplay, and converts it to and
 * from a flat NetworkStruct in which the emoji lists become arrays of
 * EmojiDatabaseEntry_NetworkStruct. The two static converters do the element-by-element work in
 * both directions and pass null through as null, so a null list on one side arrives as null on the
 * other. The intro-countdown flag travels under a different field name in the struct.
 * GetAsReadableStringList renders the fields for CasualModeReconstructionData's debug output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reconstruction data for gameplay.
/// The network structure is used to replicate updates through the network on a device that needs to reconstruct their game.
/// </summary>
[Serializable]
public class GameplayReconstructionData
{
    public int lastWordEntryID;
    public int score;
    public int phrasesSkipped;
    public float timeLeftInRound;
    public bool isIntroCountdown; //true when reconstructing during the intro countdown of a round
    public GameplayTestMode gameplayTestMode;
    /// <summary>
    /// Starts empty under the default constructor, but can be null after the NetworkStruct
    /// constructor when the sent array was null.
    /// </summary>
    public List<EmojiDatabaseEntry> emojisUsed;
    public List<EmojiDatabaseEntry> fillerKeyboardEmojis;

    /// <summary>
    /// gameplayTestMode comes from DebugConfig when that instance exists and is None otherwise, so
    /// construction order decides the mode a fresh default session gets.
    /// </summary>
    public GameplayReconstructionData()
    {
        lastWordEntryID = 0;
        score = 0;
        phrasesSkipped = 0;
        timeLeftInRound = 0.0f;
        isIntroCountdown = false;

        if (DebugConfig.Singleton() != null)
        {
            gameplayTestMode = DebugConfig.Singleton().GetGameplayTestMode();
        }
        else
        {
            gameplayTestMode = GameplayTestMode.None;
        }

        emojisUsed = new List<EmojiDatabaseEntry>();
        fillerKeyboardEmojis = new List<EmojiDatabaseEntry>();
    }

    public GameplayReconstructionData(NetworkStruct networkStruct)
    {
        lastWordEntryID = networkStruct.lastWordEntryID;
        score = networkStruct.score;
        phrasesSkipped = networkStruct.phrasesSkipped;
        timeLeftInRound = networkStruct.timeLeftInRound;
        // isIntroCountdown is carried as disconnectedDuringIntroCountdown in the struct; both
        // constructors map the two names onto each other.
        isIntroCountdown = networkStruct.disconnectedDuringIntroCountdown;
        gameplayTestMode = networkStruct.gameplayTestMode;
        emojisUsed = ConvertNetworkStructEmojiArrayToList(networkStruct.emojisUsed);
        fillerKeyboardEmojis = ConvertNetworkStructEmojiArrayToList(networkStruct.fillerKeyboardEmojis);
    }

    /// <summary>
    /// Each line gets the indent, and emoji entries are listed by position as category index then
    /// index within category, e.g. "    [0] = 2, 5" for the first emoji. Both lists must be
    /// non-null here.
    /// </summary>
    public List<string> GetAsReadableStringList(string indent = "")
    {
        List<string> list = new List<string>();

        list.Add(indent + "GameplayReconstructionData");
        list.Add(indent + "  lastWordEntryID = " + lastWordEntryID);
        list.Add(indent + "  score = " + score);
        list.Add(indent + "  phrases skipped = " + phrasesSkipped);
        list.Add(indent + "  timeLeftInRound = " + timeLeftInRound);
        list.Add(indent + "  disconnectedDuringIntroCountdown = " + isIntroCountdown);
        list.Add(indent + "  gameplayTestMode = " + gameplayTestMode);
        list.Add(indent + "  emojisUsed");
        for (int i = 0; i < emojisUsed.Count; ++i)
        {
            list.Add(indent + "    [" + i + "] = " + emojisUsed[i].indexOfCategory + ", " + emojisUsed[i].indexWithinCategory);
        }
        list.Add(indent + "  fillerKeyboardEmojis");
        for (int i = 0; i < fillerKeyboardEmojis.Count; ++i)
        {
            list.Add(indent + "    [" + i + "] = " + fillerKeyboardEmojis[i].indexOfCategory + ", " + fillerKeyboardEmojis[i].indexWithinCategory);
        }

        return list;
    }

    /// <summary>
    /// A null array returns null rather than an empty list, and an empty array returns an empty
    /// list. Otherwise each element is wrapped in a new EmojiDatabaseEntry in the same order, so
    /// three structs give a three-entry list.
    /// </summary>
    public static List<EmojiDatabaseEntry> ConvertNetworkStructEmojiArrayToList(EmojiDatabaseEntry_NetworkStruct[] array)
    {
        List<EmojiDatabaseEntry> list = null;

        if (array != null)
        {
            list = new List<EmojiDatabaseEntry>();
            for (int i = 0; i < array.Length; i++)
            {
                list.Add(new EmojiDatabaseEntry(array[i]));
            }
        }

        return list;
    }

    /// <summary>
    /// Mirrors the converter above: null gives null, and a list of n entries gives a new array of
    /// length n in the same order.
    /// </summary>
    public static EmojiDatabaseEntry_NetworkStruct[] ConvertEmojiListToNetworkStructArray(List<EmojiDatabaseEntry> list)
    {
        EmojiDatabaseEntry_NetworkStruct[] array = null;

        if (list != null)
        {
            array = new EmojiDatabaseEntry_NetworkStruct[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                array[i] = new EmojiDatabaseEntry_NetworkStruct(list[i]);
            }
        }

        return array;
    }

    public struct NetworkStruct
    {
        public int lastWordEntryID;
        public int score;
        public int phrasesSkipped;
        public float timeLeftInRound;
        /// <summary>
        /// Holds the same value as isIntroCountdown under another name.
        /// </summary>
        public bool disconnectedDuringIntroCountdown;
        public GameplayTestMode gameplayTestMode;
        public EmojiDatabaseEntry_NetworkStruct[] emojisUsed;
        public EmojiDatabaseEntry_NetworkStruct[] fillerKeyboardEmojis;

        public NetworkStruct(GameplayReconstructionData data)
        {
            lastWordEntryID = data.lastWordEntryID;
            score = data.score;
            phrasesSkipped = data.phrasesSkipped;
            timeLeftInRound = data.timeLeftInRound;
            disconnectedDuringIntroCountdown = data.isIntroCountdown;
            gameplayTestMode = data.gameplayTestMode;
            emojisUsed = GameplayReconstructionData.ConvertEmojiListToNetworkStructArray(data.emojisUsed);
            fillerKeyboardEmojis = GameplayReconstructionData.ConvertEmojiListToNetworkStructArray(data.fillerKeyboardEmojis);
        }
    }
}
