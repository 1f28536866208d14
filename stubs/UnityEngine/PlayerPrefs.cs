// Stand-in for the engine's PlayerPrefs: values kept in memory; Save writes them to the file
// that EngineLoop.PrefsFile names, and setting that path reads the file back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        internal static void Load()
        {
            s_Values.Clear();
            string file = EngineLoop.PrefsFile;
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                s_Values[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[0] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
            }
        }

        public static void Save()
        {
            string file = EngineLoop.PrefsFile;
            if (file == null) return;
            var lines = new List<string>();
            foreach (var kv in s_Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                lines.Add(kind + "\t" + kv.Key + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value));
            }
            File.WriteAllLines(file, lines);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }
    }
}
