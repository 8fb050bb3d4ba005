// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): the player's saved settings, kept as JSON in
// PlayerPrefs.json under Application.persistentDataPath, one table per kind of value, and written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string[] s_Kinds = { "int", "float", "string" };
        static Dictionary<string, Dictionary<string, JsonElement>> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, Dictionary<string, JsonElement>> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, Dictionary<string, JsonElement>>();
                foreach (string kind in s_Kinds)
                    if (!s_Values.ContainsKey(kind)) s_Values[kind] = new Dictionary<string, JsonElement>();
                return s_Values;
            }
        }
        static void Set(string kind, string key, object value)
        {
            foreach (var table in Values.Values) table.Remove(key);
            s_Values[kind][key] = JsonSerializer.SerializeToElement(value);
            // Each set rewrites the whole JSON file at once. Unity keeps changes in memory and
            // writes them to disk only at PlayerPrefs.Save or when the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
        }
        static bool TryGet(string kind, string key, out JsonElement value) { return Values[kind].TryGetValue(key, out value); }

        public static void SetInt(string key, int value) { Set("int", key, value); }
        public static void SetFloat(string key, float value) { Set("float", key, value); }
        public static void SetString(string key, string value) { Set("string", key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return TryGet("int", key, out e) ? e.GetInt32() : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JsonElement e;
            return TryGet("float", key, out e) ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return TryGet("string", key, out e) ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return TryGet("int", key, out _) || TryGet("float", key, out _) || TryGet("string", key, out _); }
    }
}
