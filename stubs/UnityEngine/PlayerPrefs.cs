// Stand-in for Unity's engine, not Unity: PlayerPrefs, in memory, saved as JSON to Engine.PlayerPrefsFile.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps values in memory in one dictionary per type, so each key holds one type: every setter
    /// deletes the key from all three first. Save writes them as JSON only once UseFile has named a
    /// file, and UseFile also loads that file.
    /// </summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store = new Store();
        internal static string s_File;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            s_Store.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            s_Store.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            s_Store.Strings[key] = value ?? "";
        }

        /// <summary>The stored int, or the default when the key is missing or holds another type.</summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_Store.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return s_Store.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_Store.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return s_Store.Ints.ContainsKey(key) || s_Store.Floats.ContainsKey(key) || s_Store.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_Store.Ints.Remove(key);
            s_Store.Floats.Remove(key);
            s_Store.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
        }

        /// <summary>Writes the values to Engine.PlayerPrefsFile (nothing if it is not set).</summary>
        public static void Save()
        {
            if (string.IsNullOrEmpty(s_File))
            {
                return;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_File));
            Directory.CreateDirectory(dir);
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Names the file; loads it (replacing the values in memory) if it exists.</summary>
        internal static void UseFile(string path)
        {
            s_File = path;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store();
            }
        }

        internal static void ResetAll()
        {
            s_Store = new Store();
            s_File = null;
        }
    }
}
