// Stand-in for Unity's PlayerPrefs (UnityEngine); plain C#, no engine. Int and float settings held in
// memory, read from <Application.persistentDataPath>/PlayerPrefs.json at first use and written there by
// Save().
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
        }

        private static Store store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Values
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        public static bool HasKey(string key) { return Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key); }

        // 0 when the key holds no int.
        public static int GetInt(string key)
        {
            int value;
            return Values.ints.TryGetValue(key, out value) ? value : 0;
        }

        // A key holds one value: setting it as an int drops a float under that key, and the other way round.
        public static void SetInt(string key, int value)
        {
            Values.floats.Remove(key);
            Values.ints[key] = value;
        }

        // 0 when the key holds no float.
        public static float GetFloat(string key)
        {
            float value;
            return Values.floats.TryGetValue(key, out value) ? value : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            Values.ints.Remove(key);
            Values.floats[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        // Forget the values in memory; the next use reads the file again.
        internal static void Reset() { store = null; }
    }
}
