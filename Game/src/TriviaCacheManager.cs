#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class TriviaCacheManager
{
    [NonSerialized] protected TriviaCache _activeTriviaCache;
    [NonSerialized] protected bool _activeTriviaCacheIsRandom = false;
    protected TriviaPack _activeTriviaPack = null;
    protected TriviaPackEntry _activeTriviaPackEntry = null;

    protected List<TriviaCache> _runtimeTriviaCaches;


    protected static TriviaCacheManager _singleton;

    public TriviaCache activeTriviaCache { get { return _activeTriviaCache; } }
    public bool activeTriviaCacheIsRandom { get { return _activeTriviaCacheIsRandom; } }
    public TriviaPack activeTriviaPack
    {
        get
        {
            if(DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
            {
                return _activeTriviaPack;
            }
            else
            {
                return ContentTestCacheManager.Singleton().activeContentTestPack;
            }
        }
    }

    public TriviaPackEntry activeTriviaPackEntry
    {
        get
        {
            if(DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
            {
                return _activeTriviaPackEntry;
            }
            else
            {
                return ContentTestCacheManager.Singleton().activeContentTestPackEntry;
            }
        }
    }


    public void Init()
    {
        _runtimeTriviaCaches = TriviaCacheSerializer.DeserializeCacheData();
        if (_runtimeTriviaCaches == null)
        {
            _runtimeTriviaCaches = new List<TriviaCache>();
            GenerateFreshCache();
        } else
        {
            VerifyAllCacheContent();
        }
        _singleton = this;

        if(TriviaPackDatabase.Singleton().enabledTriviaPacks.Count < 1)
        {
            Debug.LogError("There are no Trivia Packs in the active TriviaPackDatabase Prefab.");
        }
    }
        
    // Returns wether set was successful
    public bool SetActiveTriviaCache(int triviaPackID, bool isRandomPack)
    {
        _activeTriviaCacheIsRandom = isRandomPack;

        bool success = false;

        if(DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
        {
            TriviaCache newActiveCache = _runtimeTriviaCaches.Find((TriviaCache triviaCache) => {return triviaCache.packID == triviaPackID;});
            if(newActiveCache == null)
            {
                Debug.LogError("Trivia Pack with ID " + triviaPackID + " is not in Cache!");
                success = false;
            }
            else
            {
                if(_activeTriviaCache == newActiveCache)
                {
                    Debug.LogWarning("Trivia Cache with ID " + triviaPackID + " was already the active cache!");
                }

                TriviaPack newActiveTriviaPack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(triviaPackID);

                if(newActiveTriviaPack == null)
                {
                    Debug.LogError("Trivia Pack with ID " + triviaPackID + " is not in TriviaPackDatabase!");
                    success = false;
                }
                else
                {
                    if(_activeTriviaPack == newActiveTriviaPack)
                    {
                        Debug.LogWarning("Trivia Pack with ID " + triviaPackID + " was already the active pack!");
                    }

                    _activeTriviaCache = newActiveCache;

                    _activeTriviaPack = newActiveTriviaPack;

                    _activeTriviaPackEntry = null;

                    success = true;
                }
            }
        }
        else
        {
            ContentTestCacheManager.Singleton().SetActiveContentTestCache(triviaPackID);
            success = true;
        }

        return success;
    }

    public void ResetNextRowOrderIndex()
    {
        _activeTriviaCache.ResetNextRowOrderIndex();
    }

    // Returns null if nothing is found
    public TriviaPackEntry GetNextTriviaEntryInRowOrder()
    {
        int entryID = _activeTriviaCache.PullNextEntryIDInRowOrder();
        if(_activeTriviaPack == null)
        {
            Debug.LogError("There is no active content test pack to draw entries from!");
            return null;
        }

        TriviaPackEntry nextTriviaEntry = FindTriviaPackEntry(entryID, _activeTriviaPack);
        if (nextTriviaEntry == null)
        {
            Debug.LogError("There are no entries in pack '" + _activeTriviaPack.packName + " with ID " + entryID + "!");
            return null;
        }
        _activeTriviaPackEntry = nextTriviaEntry;

        return nextTriviaEntry;
    }

    // Returns null if nothing found
    public TriviaPackEntry GetNextTriviaEntry()
    {
        TriviaPackEntry nextTriviaEntry = null;
        switch (DebugConfig.Singleton().GetGameplayTestMode())
        {
            case GameplayTestMode.ContentTest:
                nextTriviaEntry = ContentTestCacheManager.Singleton().GetNextContentTestPackEntryInRowOrder();
                break;

            case GameplayTestMode.OrderedContent:
                nextTriviaEntry = GetNextTriviaEntryInRowOrder();
                break;

            default:
                nextTriviaEntry = GetNextTriviaEntryByDifficulty(DifficultyManager.Singleton().GetDifficulty());
                break;
        }

        return nextTriviaEntry;
    }

    // Returns null if nothing found
    public TriviaPackEntry GetNextTriviaEntryByDifficulty(int difficulty)
    {
        int entryID = _activeTriviaCache.PullNextEntryID(difficulty);
        if(_activeTriviaPack == null)
        {
            Debug.LogError("There is no active trivia pack to draw entries from!");
            return null;
        }

        if(entryID == -1)
        {
            Debug.LogError("There are no cached entries in pack '" + _activeTriviaPack.packName + "' at difficulty " + difficulty + " to draw from!");
            return null;
        }
        TriviaPackEntry nextTriviaEntry = FindTriviaPackEntry(entryID, _activeTriviaPack);
        if (nextTriviaEntry != null)
        {
            _activeTriviaCache.AddToPermanentSeenIDsList(nextTriviaEntry.entryID);
            TriviaCacheSerializer.SerializeCacheData(_runtimeTriviaCaches);

            _activeTriviaPackEntry = nextTriviaEntry;
        }

        return nextTriviaEntry;
    }

    public int GetNumberOfPermanentSeenIDsForPack(int packID)
    {
        int numPermanentSeenIds = -1;
        for(int i = 0; i < _runtimeTriviaCaches.Count; ++i)
        {
            if(_runtimeTriviaCaches[i].packID == packID)
            {
                numPermanentSeenIds = _runtimeTriviaCaches[i].GetNumberOfPermanentSeenIDs();
                break;
            }
        }

        return numPermanentSeenIds;
    }

    public int GetNumberOfPermanentSeenIDsForPack(TriviaPack triviaPack)
    {
        return GetNumberOfPermanentSeenIDsForPack(triviaPack.packID);
    }

    // Returns the TriviaPackEntry pulled, if successful, and null otherwise. If the entryID is already the active phrase for this device, we will return it without changing the spent entries.
    public TriviaPackEntry MarkTriviaEntryAsSeen(int entryID)
    {
        TriviaPackEntry nextTriviaEntry = null;

        if(DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.ContentTest)
        {
            bool entryCanBeSeen = true;
            if(_activeTriviaPack == null)
            {
                Debug.LogError("There is no active trivia pack to draw entries from!");
                entryCanBeSeen = false;
            } else if(_activeTriviaPackEntry != null && _activeTriviaPackEntry.entryID == entryID)
            {
                Debug.LogWarning(_activeTriviaPackEntry.wordPhrase + " is already the active phrase on this device.");
                nextTriviaEntry = _activeTriviaPackEntry;
                entryCanBeSeen = false;
            }

            if(entryCanBeSeen)
            {
                nextTriviaEntry = FindTriviaPackEntry(entryID, _activeTriviaPack);
                if (nextTriviaEntry != null)
                {
                    _activeTriviaCache.PullEntryIDAtDifficulty(entryID, nextTriviaEntry.difficulty);

                    _activeTriviaCache.AddToPermanentSeenIDsList(entryID);
                    TriviaCacheSerializer.SerializeCacheData(_runtimeTriviaCaches);

                    _activeTriviaPackEntry = nextTriviaEntry;
                }
            }
        } else
        {
            nextTriviaEntry = ContentTestCacheManager.Singleton().GetContentTestPackEntryWithID(entryID);
        }

        return nextTriviaEntry;
    }

    public void SetActiveTriviaPackEntry(int entryID)
    {
        _activeTriviaPackEntry = FindTriviaPackEntry(entryID, _activeTriviaPack);
    }

    // Returns the TriviaPackEntry with the matching id for the given pack, if one exists
    public TriviaPackEntry FindTriviaPackEntry(int entryID, TriviaPack triviaPack)
    {
        TriviaPackEntry triviaPackEntry = triviaPack.entries.Find((TriviaPackEntry entry) => {return entry.entryID == entryID;});
        if(triviaPackEntry == null && DebugConfig.Singleton().GetPlayableWorkingContent())
        {
            triviaPackEntry = triviaPack.workingEntries.Find((TriviaPackEntry entry) => {return entry.entryID == entryID;});
        }

        if (triviaPackEntry == null)
        {
            Debug.LogError("There are no entries in pack '" + triviaPack.packName + "' with ID " + entryID + "!");
        }
        return triviaPackEntry;
    }

    // Generates a new cache based on the triviaPacks contained the TriviaPackDatabase's list of enabled packs
    public void GenerateFreshCache()
    {
        _activeTriviaCache = null;
        _activeTriviaPack = null;

        _runtimeTriviaCaches.Clear();

        for(int i = 0; i < TriviaPackDatabase.Singleton().enabledTriviaPacks.Count; ++i)
        {
            if(TriviaPackDatabase.Singleton().enabledTriviaPacks[i] != null)
            { 
                _runtimeTriviaCaches.Add(new TriviaCache(TriviaPackDatabase.Singleton().enabledTriviaPacks[i]));
            }
        }
        TriviaCacheSerializer.SerializeCacheData(_runtimeTriviaCaches);
    }

    public void VerifyAllCacheContent()
    {
        List<TriviaPack> packsNotVerfied = new List<TriviaPack>(TriviaPackDatabase.Singleton().enabledTriviaPacks);

        List<int> indexesOfPacksToRemove = new List<int>();
        for(int i = 0; i < _runtimeTriviaCaches.Count; ++i)
        {
            TriviaPack triviaPack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(_runtimeTriviaCaches[i].packID);
            if(triviaPack == null)
            {
                indexesOfPacksToRemove.Add(i);
            } else
            {
                _runtimeTriviaCaches[i].VerifyCacheData(triviaPack);
                packsNotVerfied.Remove(triviaPack);
            }
        }

        // Remove any packs from the cache that have been removed from the Trivia Pack Database
        for(int i = indexesOfPacksToRemove.Count - 1; i >= 0; --i)
        {
            _runtimeTriviaCaches.RemoveAt(indexesOfPacksToRemove[i]);
        }

        for(int i = 0; i < packsNotVerfied.Count; ++i)
        {
            if(packsNotVerfied[i] != null)
            {
                _runtimeTriviaCaches.Add(new TriviaCache(packsNotVerfied[i]));
            }
        }
        CultureRegionManager.Singleton().OnContentCacheVerified();
        TriviaCacheSerializer.SerializeCacheData(_runtimeTriviaCaches);
    }

    public bool RefreshedCacheForCurrentPhrase()
    {
        if(_activeTriviaCache != null)
        {
            return _activeTriviaCache.refreshedCacheForCurrentEntry;
        }
        return false;
    }

    public bool TriviaPackIsPlayable(TriviaPack triviaPack)
    {
        bool playable = false;

        TriviaCache foundCache = _runtimeTriviaCaches.Find((TriviaCache cache) => { return cache.packID == triviaPack.packID; });
        if(foundCache == null)
        {
            playable = false;
        } else
        {
            playable = foundCache.IsPlayable();
        }

        return playable;
    }

    public void Cleanup()
    {
        _singleton = null;
    }

    public static TriviaCacheManager Singleton()
    {
        return _singleton;
    }
}
