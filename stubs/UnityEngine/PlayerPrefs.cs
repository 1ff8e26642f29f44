// Stand-in for UnityEngine's PlayerPrefs (no engine here): keys kept in a JSON file in EngineLoop.DataFolder, written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        // Each value is an int or a string.
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(EngineLoop.DataFolder, FileName);

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
                    foreach (var kv in saved)
                    {
                        // Stored as {"i": 1} / {"s": "text"}.
                        foreach (JsonProperty p in kv.Value.EnumerateObject())
                            values[kv.Key] = p.Name == "i" ? p.Value.GetInt32() : (object)p.Value.GetString();
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            // Deleting a key also writes the file at once, whereas Unity keeps the change in
            // memory until Save is called or the application quits.
            Save();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var saved = new Dictionary<string, Dictionary<string, object>>();
            foreach (var kv in Values)
                saved[kv.Key] = new Dictionary<string, object> { [kv.Value is int ? "i" : "s"] = kv.Value };
            Directory.CreateDirectory(EngineLoop.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }

        // Drops what is in memory; the next call reads the file again.
        internal static void Forget() => values = null;
    }
}
