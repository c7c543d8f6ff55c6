// Stand-in for UnityEngine.PlayerPrefs (no Unity here): a JSON file playerprefs.json in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub has no float entries (no SetFloat or GetFloat) and no one-argument
    /// GetInt, so only int and string values are ever stored or written to the file.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                string path = FilePath;
                if (!File.Exists(path)) return s_Values;
                try
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(path));
                    foreach (var kind in doc.RootElement.EnumerateObject())
                        foreach (var p in kind.Value.EnumerateObject())
                            s_Values[p.Name] = kind.Name == "int" ? p.Value.GetInt32() : (object)p.Value.GetString();
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: can't read " + path + ": " + e.Message); }
                return s_Values;
            }
        }

        internal static void ClearCache() { s_Values = null; }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            var ints = new SortedDictionary<string, int>();
            var strings = new SortedDictionary<string, string>();
            foreach (var kv in Values)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else strings[kv.Key] = (string)kv.Value;
            }
            var all = new Dictionary<string, object> { ["int"] = ints, ["string"] = strings };
            string path = FilePath, tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, path, true);
        }
    }
}
