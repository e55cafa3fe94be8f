// Stand-in for the iOS keychain plugin (FSG.iOSKeychain.Keychain): a key/value file <save>/Keychain.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace FSG.iOSKeychain
{
    public static class Keychain
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "Keychain.json"); }
        }

        // A missing key gives an empty string.
        public static string GetValue(string key)
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : string.Empty;
        }

        // An existing key keeps its value unless overwrite is set.
        public static void SetValue(string key, string value, bool overwrite)
        {
            Dictionary<string, string> values = Load();
            if (values.ContainsKey(key) && !overwrite)
            {
                return;
            }
            values[key] = value;
            Save(values);
        }

        public static void DeleteValue(string key)
        {
            Dictionary<string, string> values = Load();
            if (values.Remove(key))
            {
                Save(values);
            }
        }

        // Read on every call, so the file is always what the current save folder holds.
        private static Dictionary<string, string> Load()
        {
            string path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
