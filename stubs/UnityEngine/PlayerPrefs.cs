// Stand-in for Unity's PlayerPrefs: Key=Value lines in the file named by env PLAYERPREFS_FILE (else playerprefs.txt in
// the working folder), read at PlayerLoop.Load and written at each Set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string path;

        static Dictionary<string, string> Data => data ?? Reload();

        internal static Dictionary<string, string> Reload()
        {
            string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "playerprefs.txt" : env);
            data = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        data[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return data;
        }

        public static int GetInt(string key, int defaultValue) =>
            Data.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string s) ? s : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, string value)
        {
            Data[key] = value;
            // The file is rewritten at each Set. Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(path, data.Select(p => p.Key + "=" + p.Value));
        }
    }
}
