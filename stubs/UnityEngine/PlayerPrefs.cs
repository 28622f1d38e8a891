// Stand-in for Unity's UnityEngine.PlayerPrefs: int/float/string values kept in memory, loaded lazily
// from <PlayerPrefs.Folder>/PlayerPrefs.txt and written there by Save(). Folder and Reload() are
// stand-in extras (Reload re-reads the file, as a restart would).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        public static string Folder = Directory.GetCurrentDirectory();

        private static Dictionary<string, object> sValues;

        private static string FilePath
        {
            get { return Path.Combine(Folder, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null) Reload();
                return sValues;
            }
        }

        public static void Reload()
        {
            sValues = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "I":
                        sValues[key] = int.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "F":
                        sValues[key] = float.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "S":
                        sValues[key] = text;
                        break;
                }
            }
        }

        /// <summary>
        /// Only this call writes the file. Unity also saves PlayerPrefs on a normal application
        /// quit, but here changes made without calling Save are lost on Reload or when the process
        /// ends.
        /// </summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind;
                string text;
                if (pair.Value is int)
                {
                    kind = "I";
                    text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (pair.Value is float)
                {
                    kind = "F";
                    text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    kind = "S";
                    text = (string)pair.Value;
                }
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, sb.ToString());
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch == '\\' && i + 1 < s.Length)
                {
                    char next = s[++i];
                    if (next == 't') sb.Append('\t');
                    else if (next == 'n') sb.Append('\n');
                    else if (next == 'r') sb.Append('\r');
                    else sb.Append(next);
                }
                else
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }
}
