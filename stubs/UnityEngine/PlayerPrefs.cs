// Stand-in for UnityEngine.PlayerPrefs: values kept in a file under Application.persistentDataPath, so they survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return s_Values;
            }
        }
        /// <summary>Forgets what was read, so that the next call reads the file again (a new start of the game).</summary>
        public static void Reload() { s_Values = null; }

        /// <summary>
        /// Each Set, DeleteKey and DeleteAll writes the whole file at once here. Unity keeps
        /// changes in memory until Save or application quit.
        /// </summary>
        static void Put(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
                Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        public static void SetInt(string key, int value) { Put(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Put(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, "s:" + value); }
        static string Get(string key, char kind)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.Length >= 2 && v[0] == kind ? v.Substring(2) : null;
        }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
