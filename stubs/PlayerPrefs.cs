// Stand-in for Unity's PlayerPrefs, written for this project: kept in memory; read from and written
// to persistentDataPath/PlayerPrefs.json only after Host.LoadPrefs() (the console host calls it,
// tests don't). Not Unity's code.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { s_Values[key] = value; }

        public static void SetFloat(string key, float value) { s_Values[key] = value; }

        public static void SetString(string key, string value) { s_Values[key] = value; }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void DeleteAll() { s_Values.Clear(); }

        /// <summary>Writes the file when the host loaded from it; otherwise the values stay in memory.</summary>
        public static void Save()
        {
            if (!Host.PrefsFromFile) return;
            JObject root = new JObject();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                if (pair.Value is float) root[pair.Key] = new JValue((double)(float)pair.Value);
                else root[pair.Key] = JToken.FromObject(pair.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, root.ToString(Formatting.Indented));
        }

        /// <summary>Reads the file (ints stay ints, numbers with a fraction are floats, dates stay strings).</summary>
        internal static void LoadFile()
        {
            if (!File.Exists(FilePath)) return;
            JObject root = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(FilePath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            foreach (KeyValuePair<string, JToken> pair in root)
            {
                switch (pair.Value.Type)
                {
                    case JTokenType.Integer: s_Values[pair.Key] = (int)(long)pair.Value; break;
                    case JTokenType.Float: s_Values[pair.Key] = (float)(double)pair.Value; break;
                    case JTokenType.String: s_Values[pair.Key] = (string)pair.Value; break;
                }
            }
        }
    }
}
