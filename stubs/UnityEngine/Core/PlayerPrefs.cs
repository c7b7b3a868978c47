// Stand-in for Unity's UnityEngine.PlayerPrefs: a key/value store that Save() writes under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Store
        {
            get
            {
                if (store != null) return store;
                store = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var key = Uri.UnescapeDataString(p[1]);
                        var value = Uri.UnescapeDataString(p[2]);
                        store[key] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return store;
            }
        }

        static T Get<T>(string key, T defaultValue) { return Store.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Store[key] = value; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static void SetString(string key, string value) { Store[key] = value ?? ""; }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteAll() { Store.Clear(); }

        /// <summary>
        /// Writes each key as one tab-separated line (type letter, escaped key, escaped value) to
        /// PlayerPrefs.txt under persistentDataPath, while Unity uses a platform store such as the
        /// Windows registry or a macOS plist.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Store.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reset() { store = null; }
    }
}
