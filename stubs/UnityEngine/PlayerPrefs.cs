// Stand-in for UnityEngine's PlayerPrefs: int/float/string values kept in memory and written by Save() to PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Changes stay in this dictionary until Save is called; unlike Unity, which also writes
        /// its prefs when the application quits, nothing here reaches the file otherwise.
        /// </summary>
        static Dictionary<string, object> values;
        static string loadedFrom;

        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }

        /// <summary>The stored int, or the default when the key is missing or holds another type (as Unity does).</summary>
        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }

        /// <summary>Writes every value, one `type key value` line each (tab separated, escaped).</summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Data)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(FilePath(loadedFrom), sb.ToString());
        }

        /// <summary>Stand-in only: the current values as `key=value` lines, for the host's prefs command.</summary>
        public static List<string> Lines()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Data)
            {
                lines.Add(kv.Key + "=" + kv.Value);
            }
            lines.Sort(string.CompareOrdinal);
            return lines;
        }

        /// <summary>Forget the in-memory values; the next use reads the file again.</summary>
        internal static void Reload() { values = null; }

        static Dictionary<string, object> Data
        {
            get
            {
                string dir = Application.persistentDataPath;
                // When persistentDataPath has changed since the last load, unsaved values are
                // dropped and the file in the new folder is read instead, which Unity never does.
                if (values == null || loadedFrom != dir)
                {
                    Load(dir);
                }
                return values;
            }
        }

        static string FilePath(string dir) { return Path.Combine(dir, "PlayerPrefs.txt"); }

        static void Load(string dir)
        {
            values = new Dictionary<string, object>();
            loadedFrom = dir;
            string path = FilePath(dir);
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                values[key] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                    : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
