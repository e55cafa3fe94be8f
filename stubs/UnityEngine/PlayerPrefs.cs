// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value preferences in <save folder>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    Load(Engine.SaveDir);
                }
                return s_values;
            }
        }

        // Ints are JSON integers, floats JSON numbers with a fraction, strings JSON strings (dates among them stay strings).
        internal static void Load(string saveDir)
        {
            s_file = Path.Combine(saveDir, "PlayerPrefs.json");
            s_values = new Dictionary<string, object>();
            if (!File.Exists(s_file))
            {
                return;
            }
            try
            {
                foreach (JProperty p in JsonConvert.DeserializeObject<JObject>(File.ReadAllText(s_file), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }).Properties())
                {
                    switch (p.Value.Type)
                    {
                        case JTokenType.Integer: s_values[p.Name] = (int)p.Value; break;
                        case JTokenType.Float: s_values[p.Name] = (float)p.Value; break;
                        case JTokenType.String: s_values[p.Name] = (string)p.Value; break;
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs: " + s_file + " is unreadable: " + e.Message);
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        /// <summary>
        /// Writes only when called; Unity also saves preferences by itself when the application
        /// quits, which this class does not do.
        /// </summary>
        public static void Save()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                o[pair.Key] = new JValue(pair.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            File.WriteAllText(s_file, o.ToString());
        }
    }
}
