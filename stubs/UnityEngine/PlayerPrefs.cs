// Stand-in for the Unity engine: PlayerPrefs, kept as a JSON file in EngineLoop.DataPath (playerprefs.json).
// Reads load the file lazily; Save writes it (the stand-in also saves on pause and quit, as the engine does).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store;

        private static string FilePath
        {
            get { return Path.Combine(EngineLoop.DataPath, "playerprefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (_store == null)
                {
                    _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                }
                return _store;
            }
        }

        internal static void ClearCache()
        {
            _store = null;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static int GetInt(string key)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static float GetFloat(string key)
        {
            return Data.floats.TryGetValue(key, out float value) ? value : 0f;
        }

        public static string GetString(string key)
        {
            return Data.strings.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value ?? "";
        }

        public static void Save()
        {
            if (_store == null)
            {
                return;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_store));
        }
    }
}
