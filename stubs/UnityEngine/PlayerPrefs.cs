// Stand-in for Unity's PlayerPrefs: ints and strings by key, kept in one text file (path, by default
// PlayerPrefs.txt in the working directory) that is written on every change, so that a second run
// sees what the first one saved. Unity is not rebuilt here.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The file; a test points it at one of its own.</summary>
        public static string path = "PlayerPrefs.txt";
        static string loadedPath;
        static Dictionary<string, string> values;

        /// <summary>Each value is kept with its type: "i:" an int, "s:" a string.</summary>
        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedPath != path)
                {
                    loadedPath = path;
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] kv = line.Split('\t', 2);
                            if (kv.Length == 2)
                            {
                                values[kv[0]] = kv[1];
                            }
                        }
                    }
                }
                return values;
            }
        }

        static string Get(string key, string type) =>
            Values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null;

        static void Set(string key, string value)
        {
            if (value == null)
            {
                Values.Remove(key);
            }
            else
            {
                Values[key] = value;
            }
            File.WriteAllLines(path, Values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, "i:"), out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static void DeleteKey(string key) => Set(key, null);

        public static void DeleteAll()
        {
            Values.Clear();
            Set("", null);
        }
    }
}
