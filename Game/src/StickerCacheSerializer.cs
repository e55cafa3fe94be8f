/*
 * Saves and loads the full list of sticker caches as one JSON file in the persistent data path,
 * and skips reads and writes on tvOS.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public static class StickerCacheSerializer
{
    /// <summary>
    /// JsonUtility serializes only object roots, so the cache list is wrapped in this class instead
    /// of being written as a bare list.
    /// </summary>
    [System.Serializable]
    private class StickerCacheCollection
    {
        public List<StickerCache> caches = new List<StickerCache>();
    }

    //filenames referenced elsewhere
    public static string databankFileName = "/stickerCache.sbs";
    public static string editorFolderPath = "Assets/EditorSaveData/Editor";

    //Call this when new StickerCaches are created
    public static void SerializeCacheData(List<StickerCache> runtimeStickerCaches)
    {
		//Cache files are not written on tvOS.
        if (Application.platform != RuntimePlatform.tvOS)
        {
            StickerCacheCollection collection = new StickerCacheCollection();
            collection.caches = runtimeStickerCaches;
            // The leading slash in databankFileName supplies the separator after
            // persistentDataPath. The whole file is overwritten on each save.
            File.WriteAllText(Application.persistentDataPath + databankFileName, JsonUtility.ToJson(collection));
        }
    }

    public static List<StickerCache> DeserializeCacheData()
    {
        //Cache files are not read on tvOS.
        if (Application.platform != RuntimePlatform.tvOS)
        {
            // A null result covers tvOS, a missing file, JSON that parses to null and an
            // ArgumentException from parsing; callers cannot tell these cases apart.
            bool fileExists = File.Exists(Application.persistentDataPath + databankFileName);
            if (fileExists)
            {
                List<StickerCache> logData = null;

                try
                {
                    StickerCacheCollection collection = JsonUtility.FromJson<StickerCacheCollection>(File.ReadAllText(Application.persistentDataPath + databankFileName));
                    if (collection != null)
                    {
                        logData = collection.caches;
                    }
                }
                catch (System.ArgumentException)
                {
                    logData = null;
                }

                return logData;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Unlike saving and loading, deletion is not skipped on tvOS.
    /// </summary>
    public static void DeleteSerializedCacheFile()
    {
        if (File.Exists(Application.persistentDataPath + databankFileName))
        {
            File.Delete(Application.persistentDataPath + databankFileName);
        }
    }
}
