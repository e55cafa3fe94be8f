using UnityEngine;
using Newtonsoft.Json;
using System.IO;

/// <summary>
/// This is a static JSON helper class.
/// </summary>
public static class JsonHelper
{
    /// <summary>
    /// Loads Json Data from the giving path relative to the streaming assets folder.
    /// </summary>
    /// <param name="path">A string path containing the Json being loaded!</param>
    public static T LoadJsonData<T>(string path)
    {
        string jsonString = string.Empty;
        WWW wwwStreamReader = new WWW(path); // Read Data Async

        while (!wwwStreamReader.isDone)
        {
            // Wait until the reading has finished!
        }

        jsonString = wwwStreamReader.text; // When the reading is complete, get the text!

        // Returns default(T) when the text is empty or the JSON literal null.
        T jsonData = JsonConvert.DeserializeObject<T>(jsonString);

        return jsonData;
    }

    /// <summary>
    /// Overwrites the file at path with the serialized data and creates it if absent.
    /// </summary>
    public static void SaveJsonData<T>(string path, T data)
    {
        string jsonString = JsonConvert.SerializeObject(data);

        File.WriteAllText(path, jsonString);
    }
}
