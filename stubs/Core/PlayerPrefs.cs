// Stand-in for Unity's PlayerPrefs (engine not available here): kept in the file PlayerPrefs.txt under
// Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads values from the tab-separated file on first use, and loads them again when the
    /// persistent data path changes. Each entry carries a one-letter type, so reading a key with a
    /// getter of another type gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3) values[Uri.UnescapeDataString(p[1])] = new KeyValuePair<char, string>(p[0][0], Uri.UnescapeDataString(p[2]));
                    }
                return values;
            }
        }
        static void Set(string key, char type, string value) { Values[key] = new KeyValuePair<char, string>(type, value); Save(); }
        static string Get(string key, char type) { return Values.TryGetValue(key, out var v) && v.Key == type ? v.Value : null; }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var v in Values) lines.Add(v.Value.Key + "\t" + Uri.EscapeDataString(v.Key) + "\t" + Uri.EscapeDataString(v.Value.Value));
            File.WriteAllLines(FilePath, lines);
        }
        internal static void Forget() { values = null; }
    }
}
