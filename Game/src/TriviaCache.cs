#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class TriviaCache
{
    [SerializeField] protected int _packID;
    [SerializeField] protected int _packPrecalculatedHashCode;
    [SerializeField] protected bool _hasPlayableWorkingContent;


    [SerializeField] protected SortedPackEntryIDs _unseenEntryIDs;

    [SerializeField] protected SortedPackEntryIDs _freshlySeenEntryIDs;

    [SerializeField] protected SortedPackEntryIDs _seenEntryIDs;


    [SerializeField]
    protected bool[] _hasSeenAllFavoriteContent;

    [SerializeField]
    protected List<int> _permanentSeenIDsList = new List<int>();

    [NonSerialized] protected TriviaPack _triviaPack;

    [NonSerialized]
    protected int _nextEntryIndex;

    [NonSerialized]
    protected List<int> _freshlySeenPoolSizes;

    [NonSerialized] protected bool _refreshedCacheForCurrentEntry;


    public TriviaCache(TriviaPack triviaPack)
    {
        GenerateFreshCache(triviaPack);
    }

    public int packID { get { return _packID; } }
    public bool refreshedCacheForCurrentEntry { get { return _refreshedCacheForCurrentEntry; } }





#region Permanent Seen Entry Id Management
    public void ConfirmPermanentSeenIDsListIsNotNull()
    {
        if(_permanentSeenIDsList == null)
        {
            _permanentSeenIDsList = new List<int>();
        }
    }

    public void AddToPermanentSeenIDsList(int id)
    {
        ConfirmPermanentSeenIDsListIsNotNull();

        // Ensure id isn't already in list
        if(_permanentSeenIDsList.Contains(id) == false)
        {
            _permanentSeenIDsList.Add(id);
        }
    }

    public int GetNumberOfPermanentSeenIDs()
    {
        ConfirmPermanentSeenIDsListIsNotNull();
        return _permanentSeenIDsList.Count;
    }
#endregion




    protected void CalculateAndStoreFreshlySeenPoolSizes()
    {
        // We have to first make a list of floats equal to the number of difficulties, filled with values of 0.
        List<float> phraseCounts = new List<float>();
        int minDifficulty = DifficultyConfig.Singleton().minDifficulty;
        int maxDifficulty = DifficultyConfig.Singleton().maxDifficulty;
        for(int i = minDifficulty; i <= maxDifficulty; ++i)
        {
            phraseCounts.Add(0f);
        }

        // Then, we iterate over each pack entry and add 1 to the (floated) phraseCount matching that entry's difficulty value.
        List<TriviaPackEntry> allPlayablePackEntries = GetAllPlayablePackEntries(_triviaPack);
        for(int i = 0; i < allPlayablePackEntries.Count; ++i)
        {
            int difficultyIndex = allPlayablePackEntries[i].difficulty - 1;
            phraseCounts[difficultyIndex] = phraseCounts[difficultyIndex] + 1f;
        }

        // Finally, we change each floated phraseCount value into the result of halving the phrase count and (flooring if necessary)
        _freshlySeenPoolSizes = new List<int>();
        for(int i = 0; i < phraseCounts.Count; ++i)
        {
            int poolSize = Mathf.FloorToInt(phraseCounts[i] / 2f);
            if(poolSize < 1)
            {
                poolSize = 1;
            }
            _freshlySeenPoolSizes.Add(poolSize);
        }
    }

    protected int GetFreshlySeenPoolSizeAtDifficulty(int difficulty)
    {
        int ret = -1;
        int difficultyIndex = difficulty - 1;
        if(difficultyIndex >= 0 && difficultyIndex < _freshlySeenPoolSizes.Count)
        {
            return _freshlySeenPoolSizes[difficultyIndex];
        }
        return ret;
    }

    public void GenerateFreshCache(TriviaPack triviaPack)
    {
        _triviaPack = triviaPack;
        _packID = triviaPack.packID;
        _packPrecalculatedHashCode = triviaPack.GetPrecalculatedHashCode();
        _hasPlayableWorkingContent = DebugConfig.Singleton().GetPlayableWorkingContent();

        _unseenEntryIDs = new SortedPackEntryIDs();
        _freshlySeenEntryIDs = new SortedPackEntryIDs();
        _seenEntryIDs = new SortedPackEntryIDs();

        CalculateAndStoreFreshlySeenPoolSizes();

        List<TriviaPackEntry> allPlayablePackEntries = GetAllPlayablePackEntries(triviaPack);
        for(int i = 0; i < allPlayablePackEntries.Count; ++i)
        {
            _unseenEntryIDs.AddTriviaPackEntryData(allPlayablePackEntries[i]);
        }
        // Shuffle phrase id collections
        _unseenEntryIDs.ShuffleAllDifficulties();

        _hasSeenAllFavoriteContent = new bool[EnumHelper.GetEnumAsArray<DifficultyManager.Difficulty>().Length];
    }

    public void VerifyCacheData(TriviaPack triviaPack)
    {
        _triviaPack = triviaPack;

        CalculateAndStoreFreshlySeenPoolSizes();

        ConfirmPermanentSeenIDsListIsNotNull();

        if(_freshlySeenEntryIDs == null)
        {
            _freshlySeenEntryIDs = new SortedPackEntryIDs();
        }

        if(_packPrecalculatedHashCode != triviaPack.GetPrecalculatedHashCode()
            || CultureRegionManager.Singleton().regionContentDirty
            || _hasPlayableWorkingContent != DebugConfig.Singleton().GetPlayableWorkingContent()
            || (_hasPlayableWorkingContent && !DebugConfig.IsDebugMode())
            || DebugConfig.Singleton().GetPlayableWorkingContent())
        {
            Debug.Log("Detected Change to Trivia Pack: " + triviaPack.packName);
            List<TriviaPackEntry> allPlayablePackEntries = GetAllPlayablePackEntries(triviaPack);
            bool shuffleAllDifficulties = _unseenEntryIDs.VerifySortedPackEntryIDs(ref allPlayablePackEntries);
            _freshlySeenEntryIDs.VerifySortedPackEntryIDs(ref allPlayablePackEntries);
            _seenEntryIDs.VerifySortedPackEntryIDs(ref allPlayablePackEntries);

            // Anything left in the list is a new entry
            if(allPlayablePackEntries.Count > 0)
            {
                shuffleAllDifficulties = true;
                _unseenEntryIDs.AddTriviaPackEntries(allPlayablePackEntries);
            }

            if(shuffleAllDifficulties)
            {
                _unseenEntryIDs.ShuffleAllDifficulties();
            }

            _packPrecalculatedHashCode = triviaPack.GetPrecalculatedHashCode();
            _hasPlayableWorkingContent = DebugConfig.Singleton().GetPlayableWorkingContent();
        }


        int numDifficulties = EnumHelper.GetEnumAsArray<DifficultyManager.Difficulty>().Length;
        if(_hasSeenAllFavoriteContent == null || numDifficulties != _hasSeenAllFavoriteContent.Length)
        {
            _hasSeenAllFavoriteContent = new bool[numDifficulties];
        }

        int numRemovedEntries = 0;
        for(int i = _permanentSeenIDsList.Count - 1; i >= 0; --i)
        {
            if(_triviaPack.ContainsEntryWithID(_permanentSeenIDsList[i], DebugConfig.Singleton().GetPlayableWorkingContent()) == false)
            {
                if(DebugConfig.Singleton().GetLogPermanentlySeenPhrasesInfo())
                {
                    Debug.LogFormat("Entry with id {0} seems to no longer be in the game! Removing!", _permanentSeenIDsList[i]);
                }
                ++numRemovedEntries;
                _permanentSeenIDsList.RemoveAt(i);
            }
        }

        if(DebugConfig.Singleton().GetLogPermanentlySeenPhrasesInfo() && numRemovedEntries > 0)
        {
            Debug.LogFormat("Removed {0} tracked entry ids from pack {1}", numRemovedEntries, _triviaPack.packName);
        }
    }

    protected List<TriviaPackEntry> GetAllPlayablePackEntries(TriviaPack triviaPack)
    {
        List<TriviaPackEntry> allPlayablePackEntries = new List<TriviaPackEntry>();

        bool processMainEntries = true;
        if(DebugConfig.Singleton().GetPlayableWorkingContent())
        {
            for(int i = 0; i < triviaPack.workingEntries.Count; ++i)
            {
                if(triviaPack.workingEntries[i].GetPhraseValidity(triviaPack.showSubCategories)
                   && triviaPack.workingEntries[i].SupportedByTriviaRegion(CultureRegionManager.Singleton().cultureRegion)
                   && DebugConfig.Singleton().GetIncludedProcessStep(triviaPack.workingEntries[i].processStep))
                {
                    allPlayablePackEntries.Add(triviaPack.workingEntries[i]);
                }
            }
            processMainEntries = DebugConfig.Singleton().GetIncludedProcessStep(TriviaContentProcessStep.OngoingReview);
        }

        if(processMainEntries)
        {
            for(int i = 0; i < triviaPack.entries.Count; ++i)
            {
                if(triviaPack.entries[i].SupportedByTriviaRegion(CultureRegionManager.Singleton().cultureRegion))
                {
                    allPlayablePackEntries.Add(triviaPack.entries[i]);
                }
            }
        }

        return allPlayablePackEntries;
    }

    public void ResetNextRowOrderIndex()
    {
        _nextEntryIndex = 0;
    }

    public int PullNextEntryIDInRowOrder()
    {
        int entryID = 0;
        if(_nextEntryIndex >= _triviaPack.entries.Count)
        {
            _nextEntryIndex = 0;
        }

        entryID = _triviaPack.entries[_nextEntryIndex].entryID;

        ++_nextEntryIndex;
        return entryID;
    }

    public int PullNextEntryID(int difficulty)
    {
        _refreshedCacheForCurrentEntry = false;

        if (DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.FavoriteContent)
        {
            return GetNextIDThroughFavoriteContentMode(difficulty);
        }
        else
        {
            return GetNextID(difficulty);
        }
    }

    // Returns percent unseen out of 1
    public float GetDifficultyUnseenPercent(int difficulty)
    {
        int totalPhrasesInDifficulty = GetTotalPhrasesInDifficulty(difficulty); 
        int unseenPhrases = _unseenEntryIDs.GetIDListCount(difficulty);
        float percent = (float)unseenPhrases / (float)totalPhrasesInDifficulty;
        return percent;
    }

    public int GetTotalPhrasesInDifficulty(int difficulty)
    {
        int totalPhrasesInDifficulty = 0;
        totalPhrasesInDifficulty += _unseenEntryIDs.GetIDListCount(difficulty);
        totalPhrasesInDifficulty += _freshlySeenEntryIDs.GetIDListCount(difficulty);
        totalPhrasesInDifficulty += _seenEntryIDs.GetIDListCount(difficulty);
        return totalPhrasesInDifficulty;
    }

    // Returns unseen count over total count as text
    public string GetDifficultyUnseenFraction(int difficulty)
    {
        int totalPhrasesInDifficulty = GetTotalPhrasesInDifficulty(difficulty); 
        int unseenPhrases = _unseenEntryIDs.GetIDListCount(difficulty);

        return string.Format("{0}/{1}", unseenPhrases, totalPhrasesInDifficulty);
    }

    protected List<float> GetListOfUnseenPercents()
    {
        List<float> percents = new List<float>();

        for(int difficulty = DifficultyConfig.Singleton().minDifficulty; difficulty < DifficultyConfig.Singleton().maxDifficulty + 1; ++difficulty)
        {
            float difficultyPercent = GetDifficultyUnseenPercent(difficulty);
            percents.Add(difficultyPercent);
        }
        return percents;
    }

    // Returns highest difficulty value, which is 1 higher than index
    public int GetDifficultyWithHighestUnseenPercent()
    {
        float highestUnseenPercent = 0f;
        return GetDifficultyWithHighestUnseenPercent(out highestUnseenPercent);
    }

    public int GetDifficultyWithHighestUnseenPercent(out float highestUnseenPercent)
    {
        List<float> percents = GetListOfUnseenPercents();

        highestUnseenPercent = percents[0];
        int highestUnseenIndex = 0;
        for(int difficulty = 1; difficulty < DifficultyConfig.Singleton().maxDifficulty; ++difficulty)
        {
            if(percents[difficulty] > highestUnseenPercent)
            {
                highestUnseenPercent = percents[difficulty];
                highestUnseenIndex = difficulty;
            }
        }

        return highestUnseenIndex + 1;
    }

    public int GetDifficultyWithLowestUnseenPercent()
    {
        float lowestUnseenPercent = 0f;
        return GetDifficultyWithLowestUnseenPercent(out lowestUnseenPercent);
    }

    public int GetDifficultyWithLowestUnseenPercent(out float lowestUnseenPercent)
    {
        List<float> percents = GetListOfUnseenPercents();

        lowestUnseenPercent = percents[0];
        int lowestUnseenIndex = 0;
        for(int difficulty = 1; difficulty < DifficultyConfig.Singleton().maxDifficulty; ++difficulty)
        {
            if(percents[difficulty] < lowestUnseenPercent)
            {
                lowestUnseenPercent = percents[difficulty];
                lowestUnseenIndex = difficulty;
            }
        }

        return lowestUnseenIndex + 1;
    }

    public void GetHighestAndLowestUnseenDifficulties(out float highestUnseenPercent, out int highestUnseenDifficulty, out float lowestUnseenPercent, out int lowestUnseenDifficulty)
    {
        List<float> percents = GetListOfUnseenPercents();

        highestUnseenPercent = percents[0];
        int highestUnseenIndex = 0;

        lowestUnseenPercent = percents[0];
        int lowestUnseenIndex = 0;

        for(int difficulty = 1; difficulty < DifficultyConfig.Singleton().maxDifficulty; ++difficulty)
        {
            if(percents[difficulty] > highestUnseenPercent)
            {
                highestUnseenPercent = percents[difficulty];
                highestUnseenIndex = difficulty;
            }

            if(percents[difficulty] < lowestUnseenPercent)
            {
                lowestUnseenPercent = percents[difficulty];
                lowestUnseenIndex = difficulty;
            }
        }

        highestUnseenDifficulty = highestUnseenIndex + 1;
        lowestUnseenDifficulty = lowestUnseenIndex + 1;
    }

    // If there are no unseen phrases in any difficulty, we simply return the minimum difficulty
    public int GetEasiestAvailableDifficulty()
    {
        int easiestUnseenDifficulty = DifficultyConfig.Singleton().minDifficulty;
        for(int difficulty = DifficultyConfig.Singleton().minDifficulty; difficulty < DifficultyConfig.Singleton().maxDifficulty + 1; ++difficulty)
        {
            if(UnseenPhrasesExistForThisDifficulty(difficulty))
            {
                easiestUnseenDifficulty = difficulty;
                break;
            }
        }
        return easiestUnseenDifficulty;
    }

    public bool UnseenPhrasesExistForThisDifficulty(int difficulty)
    {
        return (_unseenEntryIDs.GetIDListCount(difficulty) > 0);
    }

    protected int GetNextID(int difficulty)
    {
        int nextID = _unseenEntryIDs.GetNextID(difficulty);
        if(nextID != -1)
        {
            _unseenEntryIDs.RemoveNextID(difficulty);
            if (DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.FavoriteContent)
            {
                _seenEntryIDs.AddIDToDifficulty(nextID, difficulty);
            }
            else
            {
                _freshlySeenEntryIDs.AddIDToDifficulty(nextID, difficulty);
                int numFreshlySeenEntries = _freshlySeenEntryIDs.GetIDListCount(difficulty);
                // If the number of fresh ids to track is greater than the difficulty's pool size, we add some to the list of still-seen entries.
                if (numFreshlySeenEntries > GetFreshlySeenPoolSizeAtDifficulty(difficulty))
                {
                    DeFreshenSeenEntries(difficulty);
                }
            }
        }
        else
        {
            // No unseen entry is left; refill every difficulty from its seen pool and try again
            bool requestedDifficultyRefilled = false;
            for (int tryDifficulty = DifficultyConfig.Singleton().minDifficulty; tryDifficulty < (DifficultyConfig.Singleton().maxDifficulty + 1); tryDifficulty++)
            {
                bool refillSuccessful = RefillDifficulty(tryDifficulty);
                if(refillSuccessful == false)
                {
                    Debug.LogErrorFormat("Refill unsuccessful for difficulty {0}", tryDifficulty);
                }
                else if(tryDifficulty == difficulty)
                {
                    requestedDifficultyRefilled = true;
                }
            }
            if(requestedDifficultyRefilled)
            {
                nextID = GetNextID(difficulty);
            }

        }
        return nextID;
    }

    protected int GetNextIDThroughFavoriteContentMode(int difficulty)
    {
        // If any phrases were still marked as freshly seen, we now make them all permanently seen, since favorites mode ignores the cut-off of 'freshly seen'
        int numFreshlySeenEntries = _freshlySeenEntryIDs.GetIDListCount(difficulty);
        if(numFreshlySeenEntries > 0)
        {
            List<int> freshlySeenPhrases = _freshlySeenEntryIDs.FlushIDsAtDifficulty(difficulty);
            _seenEntryIDs.AddTriviaPackEntryIDs(freshlySeenPhrases, difficulty);
        }

        TriviaPackEntry nextTriviaEntry = null;
        int nextID = -1;
        do
        {
            nextID = GetNextID(difficulty);

            // No entries left; done
            if(nextID == -1)
            {
                break;
            }

            nextTriviaEntry = TriviaCacheManager.Singleton().FindTriviaPackEntry(nextID, _triviaPack);

            // Once the unseen entries ran out without a favorite, every favorite at this difficulty has been seen
            if(_refreshedCacheForCurrentEntry && EntryPassesCriteria(nextTriviaEntry, difficulty) == false)
            {
                _hasSeenAllFavoriteContent[difficulty - 1] = true;
            }
        } while (EntryPassesCriteria(nextTriviaEntry, difficulty) == false);

        return nextID;
    }

    // If we have already seen all favorites (or there are none!), we call a phrase ready as soon as we find one that is NOT a favorite. 
    // Otherwise, we only pull a phrase as soon as we find one that IS a favorite
    protected bool EntryPassesCriteria(TriviaPackEntry entry, int difficulty)
    {
        int arrayIndex = difficulty - 1;
        if (_hasSeenAllFavoriteContent[arrayIndex])
        {
            // We've seen everything; if an entry isn't marked as a favorite, it's time to show it off!
            return (entry.isFavoriteContent == false);
        } else
        {
            return entry.isFavoriteContent;
        }
    }

    // Returns if pull was successful
    public bool PullEntryIDAtDifficulty(int entryID, int difficulty)
    {
        if(_unseenEntryIDs.DifficultyContainsID(entryID, difficulty))
        {
            _unseenEntryIDs.RemoveIDFromDifficulty(entryID, difficulty);
            // In the scenario where we were in favorite content mode, we ignore the 'freshly seen' check, and instead only check for favorite content.
            // In this mode we permanently mark the phrase as seen.
            if (DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.FavoriteContent)
            {
                _seenEntryIDs.AddIDToDifficulty(entryID, difficulty);
            }
            else
            {
                _freshlySeenEntryIDs.AddIDToDifficulty(entryID, difficulty);
            }
            return true;
        } else
        {
            return false;
        }
    }

    // returns if there are any entries in the seen collection
    protected bool DeFreshenSeenEntries(int difficulty)
    {
        List<int> freshIDsToDeFresh = _freshlySeenEntryIDs.FlushIDsAtDifficulty(difficulty, GetFreshlySeenPoolSizeAtDifficulty(difficulty));
        _seenEntryIDs.AddTriviaPackEntryIDs(freshIDsToDeFresh, difficulty);
        return _seenEntryIDs.GetIDListCount(difficulty) > 0;
    }

    public bool RefillDifficulty(int difficulty)
    {
        _refreshedCacheForCurrentEntry = true;

        List<int> seenIDs = _seenEntryIDs.FlushIDsAtDifficulty(difficulty, GetFreshlySeenPoolSizeAtDifficulty(difficulty));

        // Reshuffle the entries
        ListHelper.Shuffle(seenIDs, new System.Random());
        _unseenEntryIDs.AddTriviaPackEntryIDs(seenIDs, difficulty);

        // If we're in a bad state where there's STILL no entries for the next trivia entry, we have something wrong with our category pack data.
        if(_unseenEntryIDs.GetIDListCount(difficulty) > 0)
        {
            return true;
        } else
        {
            return false;
        }
    }

    public bool IsPlayable()
    {
        List<int> unseenPhrasesPerDifficulty = _unseenEntryIDs.GetDifficultyPhraseCounts();
        List<int> seenPhrasesPerDifficulty = _seenEntryIDs.GetDifficultyPhraseCounts();

        bool playable = true;
        for (int i = 0; i < unseenPhrasesPerDifficulty.Count; ++i)
        {
            if(unseenPhrasesPerDifficulty[i] + seenPhrasesPerDifficulty[i] <= 0)
            {
                playable = false;
            }
        }
        return playable;
    }

}
