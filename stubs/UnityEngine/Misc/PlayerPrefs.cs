// Stand-in for the Unity engine: PlayerPrefs, small settings saved as JSON in the persistent folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static Dictionary<string, JToken> s_values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>
        /// Read from the JSON file on first use and then cached; Reset drops the cache, so values
        /// set since the last Save are lost.
        /// </summary>
        private static Dictionary<string, JToken> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>()
                    : new Dictionary<string, JToken>();
                return s_values;
            }
        }

        internal static void Reset() => s_values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll() => Values.Clear();

        public static int GetInt(string key, int defaultValue = 0) => Get(key, JTokenType.Integer) ? (int)Values[key] : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, JTokenType.Float) ? (float)Values[key] : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, JTokenType.String) ? (string)Values[key] : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetFloat(string key, float value) => Values[key] = new JValue((double)value);

        public static void SetString(string key, string value) => Values[key] = value;

        private static bool Get(string key, JTokenType type) => Values.TryGetValue(key, out var v) && v.Type == type;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
