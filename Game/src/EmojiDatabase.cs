/*
 * Scene-level registry that maps (category, index) pairs to emoji sprites and file paths held in
 * EmojiDatabaseGroup lists. EmojiDisplay objects get their sprite either immediately or through a
 * queue that Update drains a few per frame. Unloading takes two calls in order: every group is
 * first asked to queue its loaded emojis, then a second call unloads that queue. Random picks need
 * GenerateAvailableEmojiCache first; GetRandomAvailableEmoji then draws without replacement. Awake
 * sets the static singleton and gives each category its list position.
 */
using System.Collections.Generic;
using UnityEngine;


public class EmojiDatabase : MonoBehaviour
{
    /// <summary>
    /// Entries still eligible for a random pick; null until GenerateAvailableEmojiCache runs, and
    /// each successful GetRandomAvailableEmoji removes its pick.
    /// </summary>
    protected List<EmojiDatabaseEntry_NetworkStruct> _availableEmojiCache;
    [HideInInspector]
    public Texture compressionTemplate;
    public List<EmojiDatabaseGroup> emojiCategories = new List<EmojiDatabaseGroup>();
    public List<EmojiSkinGroup> emojiSkinGroups = new List<EmojiSkinGroup>();
    public EmojiDatabaseGroup utilityEmoji;
    /// <summary>
    /// Assigned in Awake, so it is null before any instance wakes, and the last instance to wake
    /// replaces earlier ones.
    /// </summary>
    protected static EmojiDatabase _singleton;
    /// <summary>
    /// Kept out of Unity serialization; filled by QueueEmojiDisplayToLoad and emptied first-in
    /// first-out by UpdateEmojiLoadingQueue.
    /// </summary>
    [System.NonSerialized]
    private Queue<EmojiDisplay> _queuedEmojiDisplaysToLoad = new Queue<EmojiDisplay>();

    public void QueueEmojiDisplayToLoad(EmojiDisplay emojiDisplay)
    {
        _queuedEmojiDisplaysToLoad.Enqueue(emojiDisplay);
    }

    /// <summary>
    /// Skips the queue; the display receives null if the entry's indices are out of range, because
    /// GetSpriteForDatabaseEntry logs and returns null in that case.
    /// </summary>
    public void LoadEmojiDisplayImmediately(EmojiDisplay emojiDisplay)
    {
        emojiDisplay.EmojiHasLoaded(GetSpriteForDatabaseEntry(emojiDisplay.emojiDatabaseEntry));
    }

    public void QueueLoadedEmojisForUnloading()
    {
        QueueLoadedEmojisForUnloading(new List<EmojiDatabaseEntry>());
    }

    public void QueueLoadedEmojisForUnloading(List<EmojiDatabaseEntry> incomingEmojis)
    {
        // Every group receives this same copy, never the caller's list.
        List<EmojiDatabaseEntry> databaseEntries = new List<EmojiDatabaseEntry>(incomingEmojis);
        for (int i = 0; i < emojiCategories.Count; i++)
        {
            emojiCategories[i].QueueLoadedEmojisForUnloading(databaseEntries);
        }
    }

    public void UnloadEmojisInUnloadingQueue()
    {
        for (int i = 0; i < emojiCategories.Count; i++)
        {
            emojiCategories[i].UnloadEmojisInUnloadingQueue();
        }
    }

    public void UnloadAllRemainingEmojis()
    {
        // Queuing must come before unloading, or UnloadEmojisInUnloadingQueue finds nothing to
        // unload.
        QueueLoadedEmojisForUnloading();
        UnloadEmojisInUnloadingQueue();
    }

    public int GetTotalLoadedEmojiCount()
    {
        int count = 0;
        for (int i = 0; i < emojiCategories.Count; i++)
        {
            count += emojiCategories[i].GetLoadedEmojiSpritesCount();
        }
        return count;
    }

    private void Update()
    {
        UpdateEmojiLoadingQueue();
    }

    protected void UpdateEmojiLoadingQueue()
    {
        if (_queuedEmojiDisplaysToLoad.Count > 0)
        {
            // The per-frame limit is reread on every iteration; for example, with a limit of 3 and
            // 5 displays queued, three load this frame and two on the next.
            for (int i = 0; i < GeneralConfig.Singleton().numEmojisToLoadPerFrame; i++)
            {
                if (_queuedEmojiDisplaysToLoad.Count > 0)
                {
                    EmojiDisplay emojiDisplay = _queuedEmojiDisplaysToLoad.Dequeue();
                    emojiDisplay.EmojiHasLoaded(GetSpriteForDatabaseEntry(emojiDisplay.emojiDatabaseEntry));
                }
                else
                {
                    break;
                }
            }
        }
    }

    public List<EmojiDatabaseGroup> GetAllEmojiCategories()
    {
        return emojiCategories;
    }

    public Sprite GetSpriteForDatabaseEntry(EmojiDatabaseEntry databaseIndex)
    {
        Sprite sprite = null;
        try
        {
            // A negative or too-large category index throws ArgumentOutOfRangeException from the
            // List indexer; that exception is logged and reported, and null is returned. Other
            // exception types, such as a null entry, are not caught.
            sprite = emojiCategories[databaseIndex.indexOfCategory].GetEmojiSprite(databaseIndex.indexWithinCategory);
        }
        catch (System.ArgumentOutOfRangeException ex)
        {
            string summary = "argument out of range exception";
            string meat = string.Format("index of category: {0}\nindex within category: {1}\ncategory count: {2}\nexception: {3}", databaseIndex.indexOfCategory, databaseIndex.indexWithinCategory, emojiCategories.Count, ex.Message);
            Debug.LogErrorFormat("{0}: {1}", summary, meat);
            CrashlyticsManager.LogException(summary, meat, ex);
        }
        return sprite;
    }

    public string GetSpriteFilePathForDatabaseEntry(EmojiDatabaseEntry databaseIndex)
    {
        // Returns string.Empty on failure, which GetHighestPriorityUtilityEmoji checks for before
        // removing anything.
        string filePath = string.Empty;
        try
        {
            filePath = emojiCategories[databaseIndex.indexOfCategory].GetEmojiFilePath(databaseIndex.indexWithinCategory);
        }
        catch (System.ArgumentOutOfRangeException ex)
        {
            string summary = "argument out of range exception";
            string meat = string.Format("index of category: {0}\nindex within category: {1}\ncategory count: {2}\nexception: {3}", databaseIndex.indexOfCategory, databaseIndex.indexWithinCategory, emojiCategories.Count, ex.Message);
            Debug.LogErrorFormat("{0}: {1}", summary, meat);
            CrashlyticsManager.LogException(summary, meat, ex);
        }
        return filePath;
    }

    public EmojiSkinGroup GetSkinGroupForDatabaseEntry(EmojiDatabaseEntry databaseIndex)
    {
        EmojiSkinGroup emojiSkinGroup = null;
        try
        {
            // The first skin group that contains the entry wins; null is returned when none
            // matches.
            for (int i = 0; i < emojiSkinGroups.Count; i++)
            {
                if (emojiSkinGroups[i].ContainsEmoji(databaseIndex))
                {
                    emojiSkinGroup = emojiSkinGroups[i];
                    break;
                }
            }
        }
        catch (System.ArgumentOutOfRangeException ex)
        {
            string summary = "argument out of range exception";
            string meat = string.Format("index of category: {0}\nindex within category: {1}\ncategory count: {2}\nexception: {3}", databaseIndex.indexOfCategory, databaseIndex.indexWithinCategory, emojiCategories.Count, ex.Message);
            Debug.LogErrorFormat("{0}: {1}", summary, meat);
            CrashlyticsManager.LogException(summary, meat, ex);
        }
        return emojiSkinGroup;
    }

    /// <summary>
    /// Linear scan in category order using Unity's sprite equality; the first match is returned, or
    /// null if the sprite is in no category.
    /// </summary>
    public EmojiDatabaseEntry GetIndexForSprite(Sprite sprite)
    {
        for (int i = 0; i < emojiCategories.Count; i++)
        {
            for (int j = 0; j < emojiCategories[i].GetEmojiListCount(); j++)
            {
                if (sprite == emojiCategories[i].GetEmojiSprite(j))
                {
                    return new EmojiDatabaseEntry(i, j);
                }
            }
        }
        return null;
    }

    public EmojiDatabaseEntry GetIndexForSpriteFilePath(string spriteFilePath)
    {
        for (int i = 0; i < emojiCategories.Count; i++)
        {
            for (int j = 0; j < emojiCategories[i].GetEmojiListCount(); j++)
            {
                if (spriteFilePath == emojiCategories[i].GetEmojiFilePath(j))
                {
                    return new EmojiDatabaseEntry(i, j);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Priority is the order of utilityEmoji's list: utility paths are collected, those already
    /// used are removed, and the first remaining one is returned. For example, with paths [A, B, C]
    /// and A used, this returns the entry for B.
    /// </summary>
    public EmojiDatabaseEntry GetHighestPriorityUtilityEmoji(List<EmojiDatabaseEntry> usedEmoji)
    {
        List<string> availableUtilityEmoji = new List<string>();
        for (int i = 0; i < utilityEmoji.GetEmojiListCount(); i++)
        {
            availableUtilityEmoji.Add(utilityEmoji.GetEmojiFilePath(i));
        }

        for (int i = 0; i < usedEmoji.Count; i++)
        {
            string usedEmojiFilePath = GetSpriteFilePathForDatabaseEntry(usedEmoji[i]);
            if (usedEmojiFilePath != string.Empty)
            {
                // List.Remove drops only the first matching path.
                availableUtilityEmoji.Remove(usedEmojiFilePath);
            }
        }

        int remainingAvailableUtilityEmojiCount = availableUtilityEmoji.Count;
        if (remainingAvailableUtilityEmojiCount > 0)
        {
            string utilityEmojiFilePath = availableUtilityEmoji[0];
            // The path is resolved by searching emojiCategories, so a utility emoji found in no
            // category yields null.
            return GetIndexForSpriteFilePath(utilityEmojiFilePath);
        }

        return null;
    }

    public void GenerateAvailableEmojiCache(List<EmojiDatabaseEntry> usedEmojis)
    {
        // Rebuilt from scratch on every call, discarding any earlier picks.
        _availableEmojiCache = new List<EmojiDatabaseEntry_NetworkStruct>();

        for (int i = 0; i < emojiCategories.Count; ++i)
        {
            if (emojiCategories[i].includeInRandomSelection)
            {
                for (int j = 0; j < emojiCategories[i].GetEmojiListCount(); ++j)
                {
                    _availableEmojiCache.Add(new EmojiDatabaseEntry_NetworkStruct(i, j));
                }
            }
        }

        for (int i = 0; i < usedEmojis.Count; ++i)
        {
            if (usedEmojis[i] != null)
            {
                // The struct's default equality compares both index fields by value, so this
                // removes one matching entry; null used entries are skipped.
                _availableEmojiCache.Remove(new EmojiDatabaseEntry_NetworkStruct(usedEmojis[i]));
            }
        }
    }

    public EmojiDatabaseEntry GetRandomAvailableEmoji()
    {
        int count = _availableEmojiCache.Count;
        // The integer overload excludes the upper bound, so the index is always valid when count
        // is above zero. The cache must already exist.
        int index = Random.Range(0, count);

        if (count > 0)
        {
            EmojiDatabaseEntry result = new EmojiDatabaseEntry(_availableEmojiCache[index]);
            // Removing the pick prevents repeats until the cache is regenerated.
            _availableEmojiCache.RemoveAt(index);
            return result;
        }

        return null;
    }

    private void Awake()
    {
        _singleton = this;

        for (int i = 0; i < emojiCategories.Count; i++)
        {
            // Each group gets its position in emojiCategories, matching the indexOfCategory used
            // in entries.
            emojiCategories[i].SetIndex(i);
        }
    }

    public static EmojiDatabase Singleton()
    {
        return _singleton;
    }

}
