using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;

public static class GlobalDataSerializer
{
    public const string DATABANK_FILE_NAME = "/globalDataBank.sbs";
    public const string EDITOR_FOLDER_PATH = "Assets/EditorSaveData/Editor";

    // only lets the types that make up GlobalData be read back from the file
    private sealed class GlobalDataBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves with throwOnError false, so an unknown type gives null, fails the check and
        /// throws below instead of loading.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);

            if (type == typeof(GlobalData) || type == typeof(DateTime) || type == typeof(PackSelectPushNotificationSlideout.State))
            {
                return type;
            }

            throw new SerializationException("Unexpected type in global data file: " + typeName);
        }
    }

    public static void SerializeGlobalData(GlobalData globalData)
    {
        // check if we're on a platform that doesn't do file I/O
        if (Application.platform != RuntimePlatform.tvOS)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create truncates any existing file, so each save fully replaces the previous
            // one.
            FileStream file = File.Create(Application.persistentDataPath + DATABANK_FILE_NAME);
            bf.Serialize(file, globalData);
            file.Close();
        }
        else
        {
            // ToBinary keeps the DateTime kind together with its ticks, so FromBinary on load
            // restores a UTC time as UTC.
            string timeString = globalData.lastPlayedTimestamp.ToBinary().ToString();
            GeneralConfig.Singleton().GetStringPrefInfo(GeneralConfig.EmojiCharadesStringPref.TVOSLastPlayedTime).SetValue(timeString);
        }
    }

    public static GlobalData DeserializeGlobalData()
    {
        // tvOS doesn't give us file I/O access, so we'll have to store this information in a string in 
        // PlayerPrefs instead
        if (Application.platform != RuntimePlatform.tvOS)
        {
            // load file only if it exists, otherwise return null
            if (File.Exists(Application.persistentDataPath + DATABANK_FILE_NAME))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder limits the file to GlobalData, DateTime and the slideout state enum;
                // adding a field of any other serialized type needs that type allowed there too.
                bf.Binder = new GlobalDataBinder();
                FileStream file = File.Open(Application.persistentDataPath + DATABANK_FILE_NAME, FileMode.Open);
                GlobalData globalData = null;

                try
                {
                    // A corrupt file or an unexpected type is logged and gives null, which makes
                    // Init start from fresh data.
                    globalData = bf.Deserialize(file) as GlobalData;
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Failed to deserialize GlobalData file. Returning null. Exception handled: {0}", e.Message);
                }

                file.Close();

                return globalData;
            }
            else
            {
                return null;
            }
        }
        else
        {
            // try to load the time string from PlayerPrefs
            bool timeStringWasSaved;
            string timeString = GeneralConfig.Singleton().GetStringPrefInfo(GeneralConfig.EmojiCharadesStringPref.TVOSLastPlayedTime).LoadValue(out timeStringWasSaved);

            long longTimeString;
            bool successfulTimeParse = long.TryParse(timeString, out longTimeString);

            // A missing pref or an unparsable string are both treated as no save.
            if (!timeStringWasSaved || !successfulTimeParse)
            {
                // nothing was saved, so we'll return nothing
                return null;
            }
            else
            {
                DateTime lastPlayedTime = System.DateTime.FromBinary(longTimeString);
                GlobalData globalData = new GlobalData(lastPlayedTime);

                return globalData;
            }
        }
    }

    public static void DeleteSerializedGlobalDataFile()
    {
        // make sure file exists
        if (File.Exists(Application.persistentDataPath + DATABANK_FILE_NAME))
        {
            File.Delete(Application.persistentDataPath + DATABANK_FILE_NAME);
        }
    }
}
