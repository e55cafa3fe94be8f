using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// This class will allow us to serialize and deserialize our Player Data.
/// </summary>
public static class PlayerDataSerializer
{
    /// <remarks>This is the data path for saving PlayerData the old, original way.</remarks>
    public const string LEGACY_PLAYER_DATA_DIRECTORY = "/PlayerDataFolder";
    public const string PLAYER_DATA_FILE_NAME = "/playerData";
    public const string PLAYER_DATA_FILE_ENDING = ".sbs";//save binary storage
    public const string EDITOR_FOLDER_PATH = "Assets/EditorSaveData/Editor";
    /// <remarks>Top directory for PlayerData files. It contains the sub-directories "/Casual" and "/Competitive".</remarks>
    public const string PLAYER_SAVE_TOP_FOLDER = "/PlayerDataSaves";
    public const string CASUAL_PLAYER_DATA_SUBDIRECTORY = "/Casual";
    public const string COMPETITIVE_PLAYER_DATA_SUBDIRECTORY = "/Competitive";

    public static void DeleteLegacyPlayerSaves()
    {
        // On tvOS every method here returns early: nothing is saved, loaded or deleted, and
        // DeserializePlayerData returns null.
        if (Application.platform == RuntimePlatform.tvOS)
            return;
        if (Directory.Exists(GetLegacySavePath()))
        {
            // Directory.Delete without recursion throws if the folder still holds files, so they
            // are deleted first. A subfolder would still make it throw.
            string[] fileList = Directory.GetFiles(GetLegacySavePath());
            for (int i = 0; i < fileList.Length; i++)
            {
                File.Delete(fileList[i]);
            }
            Directory.Delete(GetLegacySavePath());
        }
    }

    /// <summary>
    /// This will return the absolute path to the save file for an individual instance of PlayerData.
    /// </summary>
    private static string GetPlayerDataFileName(GameMode gameMode, PlayerData playerData)
    {
        // The constants begin with "/", so concatenation supplies the separators. Player 7 in
        // Casual gives ".../PlayerDataSaves/Casual/playerData007.sbs"; D3 only pads, so 1234 stays
        // "1234".
        return string.Format("{0}{1}{2:D3}{3}", GetSavePath(gameMode), PlayerDataSerializer.PLAYER_DATA_FILE_NAME, playerData.playerID, PLAYER_DATA_FILE_ENDING);
    }

    public static void SerializeIndividualPlayerData(GameMode gameMode, PlayerData playerData)
    {
        if (Application.platform == RuntimePlatform.tvOS)
            return;

        BinaryFormatter bf = new BinaryFormatter();
        string destination = PlayerDataSerializer.GetSavePath(gameMode);
        if (!Directory.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }

        string playerDataFileName = PlayerDataSerializer.GetPlayerDataFileName(gameMode, playerData);

        // File.Create overwrites an existing save for the same player ID.
        FileStream file = File.Create(playerDataFileName);
        bf.Serialize(file, playerData);

        file.Close();
    }

    public static void SerializePlayerDataList(GameMode gameMode, List<PlayerData> playerDataList)
    {
        if (Application.platform == RuntimePlatform.tvOS)
            return;

        for (int i = 0; i < playerDataList.Count; ++i)
        {
            SerializeIndividualPlayerData(gameMode, playerDataList[i]);
        }
    }

    /// <returns>A list of PlayerData objects found by deserializing each file on disk within the path returned by PlayerDataSerializer.GetSavePath().
    /// Returns null if on tvOS, or if there is no save folder, or if there are no files in the folder.</returns>
    public static List<PlayerData> DeserializePlayerData(GameMode gameMode)
    {
        // This stays null when there is no folder or no .sbs file. If every file fails, the list
        // is empty rather than null.
        List<PlayerData> playerDataList = null;

        if (Application.platform == RuntimePlatform.tvOS)
            return null;

        if (Directory.Exists(GetSavePath(gameMode)))
        {
            BinaryFormatter bf = new BinaryFormatter();
            string[] fileList = Directory.GetFiles(GetSavePath(gameMode));
            for (int i = 0; i < fileList.Length; i++)
            {
                if (fileList[i].EndsWith(PLAYER_DATA_FILE_ENDING))
                {
                    if (playerDataList == null)
                    {
                        playerDataList = new List<PlayerData>();
                    }

                    FileStream file = File.Open(fileList[i], FileMode.Open);
                    Debug.LogFormat("about to deserialize file {0}", fileList[i]);
                    PlayerData playerData = null;

                    try
                    {
                        // A file that throws is logged and skipped. An object of another type
                        // passes the cast as null, and that null is added.
                        playerData = bf.Deserialize(file) as PlayerData;
                        playerDataList.Add(playerData);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogErrorFormat("Failed to deserialize PlayerData file. Exception handled: {0}", e.Message);
                    }

                    file.Close();
                }
            }
        }

        if (playerDataList != null)
            Debug.LogFormat("returning player data list of size {0}", playerDataList.Count);

        return playerDataList;
    }

    public static void DeleteSerializedPlayerDataFiles(GameMode gameMode)
    {
        if (Application.platform == RuntimePlatform.tvOS)
            return;

        if (Directory.Exists(GetSavePath(gameMode)))
        {
            string[] fileList = Directory.GetFiles(GetSavePath(gameMode));
            for (int i = 0; i < fileList.Length; i++)
            {
                // Every file in the mode's folder is removed, not only .sbs files.
                File.Delete(fileList[i]);
            }
        }
    }

    /// <summary>
    /// This will return the absolute path to the legacy directory in which PlayerData files were saved.
    /// </summary>
    public static string GetLegacySavePath()
    {
        return Application.persistentDataPath + LEGACY_PLAYER_DATA_DIRECTORY;
    }

    public static string GetSavePath(GameMode gameMode)
    {
        string basePath = Application.persistentDataPath;
        // Any mode other than Competitive uses the Casual folder.
        if (gameMode == GameMode.Competitive)
        {
            return basePath + PLAYER_SAVE_TOP_FOLDER + COMPETITIVE_PLAYER_DATA_SUBDIRECTORY;
        }

        return basePath + PLAYER_SAVE_TOP_FOLDER + CASUAL_PLAYER_DATA_SUBDIRECTORY;
    }
}
