// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value store kept in PlayerPrefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Store _store;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Values
        {
            get
            {
                // The store reloads whenever Application.persistentDataPath changes, and unsaved
                // values of the old path are dropped. Unity's PlayerPrefs does not depend on that
                // path.
                if (_store is null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _store = File.Exists(_loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_loadedFrom)) : new Store();
                }
                return _store;
            }
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Values.Ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Values.Strings[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.Ints.ContainsKey(key) || Values.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Ints.Remove(key);
            Values.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            _store = new Store();
            _loadedFrom = FilePath;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        internal static void Reset()
        {
            _store = null;
        }

        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();

            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
    }
}
