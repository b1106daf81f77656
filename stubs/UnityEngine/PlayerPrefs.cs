// Stand-in for UnityEngine.PlayerPrefs: typed int/string values kept in a plain text file
// (one "key<TAB>type<TAB>value" line each; path from the WOF_PREFS environment variable, default
// prefs.txt in the working folder), read at first use and written by Save (and Application.Quit).
// A getter on a key holding another type gives the default, as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no GetFloat, SetFloat or DeleteKey, which Unity's PlayerPrefs provides.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath
        {
            get { string p = Environment.GetEnvironmentVariable("WOF_PREFS"); return string.IsNullOrEmpty(p) ? "prefs.txt" : p; }
        }

        static Dictionary<string, object> D
        {
            get {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom)) {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string k = Unescape(f[0]), v = Unescape(f[2]);
                        if (f[1] == "i") values[k] = int.Parse(v, CultureInfo.InvariantCulture);
                        else values[k] = v;
                    }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                b.Append(c);
            }
            return b.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0) { object v; return D.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return D.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { D[key] = value; }
        public static void SetString(string key, string value) { D[key] = value ?? ""; }
        public static bool HasKey(string key) { return D.ContainsKey(key); }
        public static void DeleteAll() { D.Clear(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in D) {
                string type = kv.Value is int ? "i" : "s";
                string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}
