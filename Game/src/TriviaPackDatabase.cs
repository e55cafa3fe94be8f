/*
 * Keeps the game's trivia packs in two ordered lists, enabled and disabled, plus one separate
 * random pack art template, and exposes a static singleton set in Awake. Methods move packs
 * between the lists, reorder them, and add, remove or replace entries by index. Each of these
 * returns false, and usually logs, when the index or pack is rejected. Duplicate checks go through
 * TriviaPack's Equals and == overrides, which compare packID, so two different pack objects with
 * the same ID count as the same pack. Awake strips duplicate IDs from both lists for the session.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.ObjectModel;

public class TriviaPackDatabase : MonoBehaviour
{
    /// <summary>
    /// Held apart from both lists, but ContainsTriviaPack counts it. Its pack ID therefore can't be
    /// added to either list, and a pack already in a list can't become the template.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    TriviaPack _randomPackArtTemplate;

    /// <summary>
    /// Set by the most recent Awake; Singleton() returns null until one has run.
    /// </summary>
    protected static TriviaPackDatabase _singleton;

    [HideInInspector]
    [SerializeField]
    private List<TriviaPack> _enabledTriviaPacks = new List<TriviaPack>();
    [HideInInspector]
    [SerializeField]
    private List<TriviaPack> _disabledTriviaPacks = new List<TriviaPack>();

    /// <summary>
    /// AsReadOnly wraps the live list without copying, so callers see later enable, disable and
    /// move changes but cannot edit the list through it.
    /// </summary>
    public ReadOnlyCollection<TriviaPack> enabledTriviaPacks
    {
        get { return _enabledTriviaPacks.AsReadOnly(); }
    }

    public ReadOnlyCollection<TriviaPack> disabledTriviaPacks
    {
        get { return _disabledTriviaPacks.AsReadOnly(); }
    }

    public TriviaPack randomPackArtTemplate
    {
        get { return _randomPackArtTemplate; }
    }

    /// <summary>
    /// Moves the pack at index from the enabled list to the end of the disabled list. An
    /// out-of-range index logs and returns false with both lists unchanged.
    /// </summary>
    public bool DisableTriviaPack(int index)
    {
        if (ListHelper.IndexInRange(_enabledTriviaPacks, index))
        {
            TriviaPack triviaPack = _enabledTriviaPacks[index];

            _enabledTriviaPacks.RemoveAt(index);
            _disabledTriviaPacks.Add(triviaPack);
            return true;
        }

        Debug.LogError("Index " + index + " Not In Range");
        return false;
    }

    /// <summary>
    /// Mirror of DisableTriviaPack: the pack goes to the end of the enabled list, so re-enabling
    /// does not restore its earlier position.
    /// </summary>
    public bool EnableTriviaPack(int index)
    {
        if (ListHelper.IndexInRange(_disabledTriviaPacks, index))
        {
            TriviaPack triviaPack = _disabledTriviaPacks[index];

            _disabledTriviaPacks.RemoveAt(index);
            _enabledTriviaPacks.Add(triviaPack);
            return true;
        }

        Debug.LogError("Index " + index + " Not In Range");
        return false;
    }

    /// <summary>
    /// Swaps the pack with its neighbour above (index - 1) or below (index + 1) in the chosen list.
    /// At the top or bottom edge it returns false without logging; only an out-of-range index logs.
    /// Example: in a list of 3, index 2 with moveUp false gives index + 1 equal to Count, so
    /// nothing moves.
    /// </summary>
    public bool MovePack(bool isEnabled, int index, bool moveUp = true)
    {
        List<TriviaPack> listToUse = GetCorrectPackList(isEnabled);
        if (ListHelper.IndexInRange(listToUse, index))
        {
            if (moveUp)
            {
                if (index > 0)
                {
                    ListHelper.Swap(listToUse, index, index - 1);
                    return true;
                }
                return false;
            }
            else
            {
                if (index + 1 != listToUse.Count)
                {
                    ListHelper.Swap(listToUse, index, index + 1);
                    return true;
                }
                return false;
            }

        }
        Debug.LogError("Index " + index + " Not In Range");
        return false;
    }

    /// <summary>
    /// Overload that discards the error text.
    /// </summary>
    public bool SetTriviaPackReference(bool isEnabled, int index, TriviaPack triviaPack, bool isRandomPackTemplate)
    {
        string errorString = string.Empty;
        return SetTriviaPackReference(isEnabled, index, triviaPack, out errorString, isRandomPackTemplate);
    }

    /// <summary>
    /// Replaces the slot at index in the chosen list. When isRandomPackTemplate is true it replaces
    /// the random template instead, and isEnabled and index are ignored.
    /// </summary>
    public bool SetTriviaPackReference(bool isEnabled, int index, TriviaPack triviaPack, out string errorString, bool isRandomPackTemplate)
    {
        List<TriviaPack> listToUse = GetCorrectPackList(isEnabled);
        errorString = string.Empty;

        //Check if trivia pack is not the randomPackTemplate, just make sure we haven't changed that pack artwork to be 
        //one that's used in the current pack selection
        if (!isRandomPackTemplate)
        {
            if (ListHelper.IndexInRange(listToUse, index))
            {
                // Because != compares packID, re-assigning a pack with the same ID to its own slot
                // passes this check and succeeds. Example: slot 2 holds ID 5 and ID 5 is set into
                // slot 3, so slot 3 is cleared to null and false is returned.
                if (triviaPack != null && ContainsTriviaPack(triviaPack) && listToUse[index] != triviaPack) //If the reference already exists elsewhere in the database and the reference hasn't changed
                {                                                             //this is really just a half-sanity check
                    // A rejected assignment still clears the slot, so the previous reference is
                    // not kept.
                    listToUse[index] = null;
                    errorString = "There is already a TriviaPack with ID " + triviaPack.packID + " in the trivia pack database.";
                    Debug.LogError(errorString);
                    return false;
                }
                else if (triviaPack != null && triviaPack.packID <= -1) //Double check that the packID reference of triviapack isn't a negative number, cause this will screw with how we use packs
                {
                    listToUse[index] = null;
                    errorString = "Pack ID " + triviaPack.packID + " not supported. (Cannot use pack IDs of -1 or lower)";
                    Debug.LogError(errorString);
                    return false;
                }
                // A null triviaPack passes both checks, which empties the slot while keeping its
                // position.
                listToUse[index] = triviaPack;
                return true;
            }

            Debug.LogError("Index " + index + " Not In Range");
            return false;
        }
        else
        {
            //Reset the Random Pack Art Template
            if (triviaPack != null && ContainsTriviaPack(triviaPack) && _randomPackArtTemplate != triviaPack)
            {
                errorString = "There is already a TriviaPack with ID " + triviaPack.packID + " in the trivia pack database.";
                Debug.LogError(errorString);
                return false;
            }
            // Null is accepted here and clears the template.
            _randomPackArtTemplate = triviaPack;
            return true;
        }
    }

    /// <summary>
    /// Deletes the slot outright and shifts later packs up. SetTriviaPackReference with null, by
    /// contrast, keeps the slot.
    /// </summary>
    public bool RemovePack(bool isEnabled, int index)
    {
        List<TriviaPack> listToUse = GetCorrectPackList(isEnabled);
        if (ListHelper.IndexInRange(listToUse, index))
        {
            listToUse.RemoveAt(index);
            return true;
        }
        Debug.LogError("Index " + index + " Not In Range");
        return false;
    }

    /// <summary>
    /// Overload that discards the error text; with the default null pack it inserts an empty slot.
    /// </summary>
    public bool AddPack(bool isEnabled, int index, TriviaPack triviaPack = null)
    {
        string errorString = string.Empty;
        return AddPack(isEnabled, index, triviaPack, out errorString);
    }

    public bool AddPack(bool isEnabled, int index, TriviaPack triviaPack, out string errorString)
    {
        List<TriviaPack> listToUse = GetCorrectPackList(isEnabled);
        errorString = string.Empty;

        // Rejects any pack whose ID is already in either list or belongs to the random template.
        if (ContainsTriviaPack(triviaPack) && triviaPack != null) //If the reference already exists elsewhere in the database
        {
            errorString = "There is already a TriviaPack with ID " + triviaPack.packID + " in the trivia pack database.";
            Debug.LogError(errorString);
            return false;
        }
        else if (triviaPack != null && triviaPack.packID <= -1) //Double check that the packID reference of triviapack isn't a negative number, cause this will screw with how we use packs
        {
            errorString = "Pack ID " + triviaPack.packID + " not supported. (Cannot use pack IDs of -1 or lower)";
            return false;
        }

        // An in-range index inserts before the current occupant, and any index at or past Count
        // appends. Example: with Count 3, index 7 adds the pack at position 3. Only a negative
        // index reaches the error.
        if (ListHelper.IndexInRange(listToUse, index))
        {
            listToUse.Insert(index, triviaPack);
            return true;
        }
        else if (index >= listToUse.Count)
        {
            listToUse.Add(triviaPack);
            return true;
        }

        Debug.LogError("Index " + index + " is Below Zero.");
        return false;
    }

    /// <summary>
    /// True selects the enabled list. The live list is returned, so callers edit it in place.
    /// </summary>
    protected List<TriviaPack> GetCorrectPackList(bool isEnabled)
    {
        if (isEnabled) { return _enabledTriviaPacks; }
        return _disabledTriviaPacks;
    }

    /// <summary>
    /// IDs come out in enabled-list order.
    /// </summary>
    public List<int> GetEnabledPackIDList()
    {
        List<int> retValue = new List<int>();
        for (int packIndex = 0; packIndex < _enabledTriviaPacks.Count; packIndex++)
        {
            retValue.Add(_enabledTriviaPacks[packIndex].packID);
        }
        return retValue;
    }

    /// <summary>
    /// Searches the enabled list only and returns null when no enabled pack has that ID. Disabled
    /// packs and the template are never found.
    /// </summary>
    public TriviaPack GetTriviaPackWithID(int packID)
    {
        return _enabledTriviaPacks.Find(delegate (TriviaPack pack) { return pack.packID == packID; });
    }

    public bool ContainsTriviaPack(TriviaPack triviaPack)
    {
        // List.Contains calls TriviaPack.Equals, so this matches by packID rather than object
        // identity.
        return _enabledTriviaPacks.Contains(triviaPack) || _disabledTriviaPacks.Contains(triviaPack) || _randomPackArtTemplate == triviaPack;
    }

    /// <summary>
    /// Scans the enabled list and then the disabled list against one shared list of seen IDs. The
    /// first pack with an ID, in enabled-then-disabled order, is kept, and any later pack with that
    /// ID is queued for removal, including one in the disabled list. Null slots are skipped, and
    /// the random template is not checked. Returns true when anything was removed.
    /// </summary>
    public bool CleanupDuplicateIDs(out string logMessage)
    {
        List<int> triviaPackIDs = new List<int>();
        List<int> indexOfDuplicates = new List<int>();
        // Parallel to indexOfDuplicates: for each duplicate, this holds the list it lives in, and
        // duplicatePacks holds the pack itself so the log can name it after removal.
        List<List<TriviaPack>> correctPackList = new List<List<TriviaPack>>();
        List<TriviaPack> duplicatePacks = new List<TriviaPack>();
        logMessage = "No Duplicates Found";

        for (int enabledTriviaPackIndex = 0; enabledTriviaPackIndex < _enabledTriviaPacks.Count; enabledTriviaPackIndex++)
        {
            if (_enabledTriviaPacks[enabledTriviaPackIndex] == null)
            {
                continue;
            }
            if (triviaPackIDs.Contains(_enabledTriviaPacks[enabledTriviaPackIndex].packID))         //Found a duplicate ID
            {
                indexOfDuplicates.Add(enabledTriviaPackIndex);
                correctPackList.Add(_enabledTriviaPacks);
                duplicatePacks.Add(_enabledTriviaPacks[enabledTriviaPackIndex]);
            }
            else
            {
                triviaPackIDs.Add(_enabledTriviaPacks[enabledTriviaPackIndex].packID);
            }
        }

        for (int disabledTriviaPackIndex = 0; disabledTriviaPackIndex < _disabledTriviaPacks.Count; disabledTriviaPackIndex++)
        {
            if (_disabledTriviaPacks[disabledTriviaPackIndex] == null)
            {
                continue;
            }
            if (triviaPackIDs.Contains(_disabledTriviaPacks[disabledTriviaPackIndex].packID))         //Found a duplicate ID
            {
                indexOfDuplicates.Add(disabledTriviaPackIndex);
                correctPackList.Add(_disabledTriviaPacks);
                duplicatePacks.Add(_disabledTriviaPacks[disabledTriviaPackIndex]);
            }
            else
            {
                triviaPackIDs.Add(_disabledTriviaPacks[disabledTriviaPackIndex].packID);
            }
        }

        //Found duplicate IDs.  Here is where we do the "removal" of the duplicates.
        if (indexOfDuplicates.Count > 0)
        {
            logMessage = "Found issues with packs because they have duplicate IDs: ";
            // Removes from the last recorded duplicate backwards. Indices were recorded in
            // ascending order within each list, so removing the higher one first keeps the lower
            // ones valid. Example: enabled IDs [1, 2, 1, 1] record indices 2 and 3; removing 3
            // then 2 leaves [1, 2], whereas removing 2 first would push index 3 out of range.
            for (int indexIndex = indexOfDuplicates.Count - 1; indexIndex >= 0; indexIndex--)
            {
                correctPackList[indexIndex].RemoveAt(indexOfDuplicates[indexIndex]);
                logMessage += (duplicatePacks[indexIndex].packName + "(" + duplicatePacks[indexIndex].packID + "); ");
            }
            // The removal is the same in both cases; only the logged advice differs.
            if (Application.isPlaying)
            {
                logMessage += "\n" + "Removing for play session. Please Go Into Prefab in Editor to Remove Duplicate IDs!";
            }
            else
            {
                logMessage += "\n" + "Removing duplicates from Prefab.";
            }
            Debug.LogError(logMessage);
            return true;
        }
        return false;
    }

    /// <summary>
    /// With an active pass, any enabled pack can be chosen; otherwise the pick is among the IDs
    /// from GetFreePackIDs, looked up in the enabled list. Integer Random.Range excludes its upper
    /// bound, so every index from 0 to Count - 1 is possible. A free ID that has no enabled pack
    /// gives null.
    /// </summary>
    public TriviaPack GetRandomAvailableTriviaPack()
    {
        TriviaPack selectedPack = null;
        if (_enabledTriviaPacks != null && _enabledTriviaPacks.Count > 0)
        {
            if (PassManager.Singleton().HasActivePass())
            {
                int randomIndex = Random.Range(0, _enabledTriviaPacks.Count);
                selectedPack = _enabledTriviaPacks[randomIndex];
            }
            else
            {
                //Use this to make sure the pack is available for logged out users
                List<int> availablePackIDs = PackAvailabilityManager.Singleton().GetFreePackIDs();
                selectedPack = GetTriviaPackWithID(availablePackIDs[Random.Range(0, availablePackIDs.Count)]);
            }

        }
        else
        {
            Debug.LogError("There were no packs available to select randomly from! Returning null.");
        }
        return selectedPack;

    }

    /// <summary>
    /// Registers the singleton, then removes duplicate IDs. The log text is unused here because
    /// CleanupDuplicateIDs already logs it.
    /// </summary>
    private void Awake()
    {
        _singleton = this;

        string logMessage = string.Empty;
        CleanupDuplicateIDs(out logMessage); //Removes duplicate packs for this session
    }

    public static TriviaPackDatabase Singleton()
    {
        return _singleton;
    }
}
