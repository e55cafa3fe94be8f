/*
 * Saves CompetitiveModeData as JSON under Application.persistentDataPath and reads it back.
 * SaveData wraps the data with the build's compatibility version before writing. LoadData rejects
 * a file that fails to parse, carries a different version, or whose last modification ShouldErase
 * judges expired. In each of those cases it deletes the file and returns a fresh default object.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class CompetitiveModeDataSaveUtility
{
    private const string COMPETITIVE_MODE_SAVE_FOLDER_NAME = "";
    public const string COMPETITIVE_MODE_SAVE_FILE_NAME = "/competitiveModeDataSave.sbs";

    /// <summary>
    /// With IgnoreSerializableAttribute false, Serializable classes are written by their fields,
    /// private ones included, and NonSerialized fields are skipped; TypeNameHandling None puts no
    /// type names in the file.
    /// </summary>
    private static readonly JsonSerializerSettings SaveSerializerSettings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        TypeNameHandling = TypeNameHandling.None
    };

    public static void CreateSaveDataPathIfNecessary()
    {
        if ( !Directory.Exists( GetCompetitiveModeSaveFolderPath() ) )
        {
            Directory.CreateDirectory( GetCompetitiveModeSaveFolderPath() );
        }
    }

    public static void SaveData( CompetitiveModeData data )
    {
        // On tvOS no file is written, but the debug printout below still runs.
        if ( Application.platform != RuntimePlatform.tvOS )
        {
            CreateSaveDataPathIfNecessary();
            JsonSerializer serializer = JsonSerializer.Create( SaveSerializerSettings );
            // CreateText overwrites any earlier save.
            StreamWriter file = File.CreateText( GetCompetitiveModeSaveFolderPath() + COMPETITIVE_MODE_SAVE_FILE_NAME );
            CompetitiveModeDataSaveWrapper savedData = new CompetitiveModeDataSaveWrapper( data );
            serializer.Serialize( file, savedData );
            file.Close();
        }

        if ( DebugConfig.Singleton().GetPrintCompetitiveModeDataWhenSaving() )
        {
            data.LogAsReadableString();
        }
    }

    /// <summary>
    /// freshSaveData is true whenever a new default object is returned. deleteSaveData is true when
    /// a file existed but was unusable; that file is also removed before returning.
    /// </summary>
    public static CompetitiveModeData LoadData( out bool freshSaveData, out bool deleteSaveData )
    {
        bool saveFileExists = File.Exists( GetCompetitiveModeSaveFolderPath() + COMPETITIVE_MODE_SAVE_FILE_NAME );
        deleteSaveData = false;
        CompetitiveModeDataSaveWrapper loadedFile = null;
        if ( saveFileExists )
        {
            JsonSerializer serializer = JsonSerializer.Create( SaveSerializerSettings );
            StreamReader file = File.OpenText( GetCompetitiveModeSaveFolderPath() + COMPETITIVE_MODE_SAVE_FILE_NAME );
            try
            {
                loadedFile = serializer.Deserialize( file, typeof( CompetitiveModeDataSaveWrapper ) ) as CompetitiveModeDataSaveWrapper;
            }
            catch ( JsonException exception ) // Kind of a hack but this can happen if there is a StickerPlayerData change or something where we need to just delete the save and start over.
            {
                Debug.LogErrorFormat( "Failed to deserialize CompetitiveModeDataSaveWrapper file. Returning null. Exception handled: {0}", exception.Message );
                loadedFile = null;
            }
            file.Close();

            // Version is checked before expiry; either failure discards the load and marks the
            // file for deletion.
            if ( loadedFile != null )
            {
                if ( loadedFile.compatibilityVersion != LorriNorBuildSettings.Singleton().compatibilityVersion )
                {
                    Debug.Log( "Save File Is Incompatible With Current App Version." );
                    loadedFile = null;
                    deleteSaveData = true;
                }
                else if ( TemporarySaveDataTimeComparisonHelper.ShouldErase( loadedFile.competitiveModeData.lastTimeDataModified ) )
                {
                    loadedFile = null;
                    deleteSaveData = true;
                }
            }
            else
            {
                // A file that threw or parsed to null is deleted as well.
                deleteSaveData = true;
            }
        }

        if ( loadedFile != null )
        {
            freshSaveData = false;
            // A save with no reconstruction data yields null here; the empty replacement gives
            // callers a non-null object.
            if ( loadedFile.competitiveModeData.gameplayReconstructionData == null )
            {
                loadedFile.competitiveModeData.gameplayReconstructionData = new GameplayReconstructionData();
            }
            return loadedFile.competitiveModeData;
        }

        freshSaveData = true;
        if ( deleteSaveData )
        {
            DeleteSaveData();
        }
        return new CompetitiveModeData();
    }

    public static void DeleteSaveData()
    {
        bool saveFileExists = File.Exists( GetCompetitiveModeSaveFolderPath() + COMPETITIVE_MODE_SAVE_FILE_NAME );
        if ( saveFileExists )
        {
            File.Delete( GetCompetitiveModeSaveFolderPath() + COMPETITIVE_MODE_SAVE_FILE_NAME );
        }
    }

    /// <summary>
    /// Returns persistentDataPath itself; the file name constant starts with "/", so the two join
    /// into a full path.
    /// </summary>
    public static string GetCompetitiveModeSaveFolderPath()
    {
        return Application.persistentDataPath + string.Empty;
    }
}

/// <summary>
/// Pairs the data with the compatibility version current at save time, which LoadData compares
/// against the running build.
/// </summary>
[Serializable]
public class CompetitiveModeDataSaveWrapper
{
    public string compatibilityVersion;
    public CompetitiveModeData competitiveModeData;

    public CompetitiveModeDataSaveWrapper( CompetitiveModeData data )
    {
        competitiveModeData = data;
        compatibilityVersion = LorriNorBuildSettings.Singleton().compatibilityVersion;
    }
}
