// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in a file, written through on every set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in a platform store, such as the Windows registry or a macOS plist
        /// named after company and product; here they sit in one text file of escaped key, tab,
        /// value lines.
        /// </summary>
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        static Dictionary<string, string> _Values;
        static string _LoadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (_Values != null && _LoadedFrom == FilePath) return _Values;
                _Values = new Dictionary<string, string>();
                _LoadedFrom = FilePath;
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) _Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
                return _Values;
            }
        }

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            var text = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in _Values) text.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, text.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
