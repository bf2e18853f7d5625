// Stand-in for the Unity engine (headless): PlayerPrefs, in memory, kept in <persistentDataPath>/PlayerPrefs.json.
using System;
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

        private static readonly object gate = new object();
        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (store == null) Reload();
                return store;
            }
        }

        // Stand-in extra: reads the file again (as at a start of the game).
        public static void Reload()
        {
            lock (gate)
            {
                store = new Store();
                try
                {
                    if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                }
            }
        }

        internal static void Clear()
        {
            lock (gate) store = new Store();
        }

        private static void Set<T>(Func<Store, Dictionary<string, T>> pick, string key, T value)
        {
            lock (gate)
            {
                Store d = Data;
                d.ints.Remove(key);
                d.floats.Remove(key);
                d.strings.Remove(key);
                pick(d)[key] = value;
            }
        }

        private static T Get<T>(Func<Store, Dictionary<string, T>> pick, string key, T defaultValue)
        {
            lock (gate) return pick(Data).TryGetValue(key, out T v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) => Set(d => d.ints, key, value);
        public static void SetString(string key, string value) => Set(d => d.strings, key, value ?? "");
        public static int GetInt(string key) => Get(d => d.ints, key, 0);
        public static string GetString(string key) => Get(d => d.strings, key, "");

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Data.ints.Remove(key);
                Data.floats.Remove(key);
                Data.strings.Remove(key);
            }
        }

        public static void DeleteAll() => Clear();

        public static void Save()
        {
            lock (gate)
            {
                try
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: cannot write " + FilePath + ": " + e.Message);
                }
            }
        }
    }
}
