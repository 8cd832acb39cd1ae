// Stand-in for the Unity engine's UnityEngine.PlayerPrefs: settings kept in the file
// "PlayerPrefs.txt" under Application.persistentDataPath, one "key=value" a line. The code only
// reads integers from it.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity keeps prefs in a platform store such as the Windows registry. This stub reads one text
    /// file once and caches it until Clear.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        internal static void Clear()
        {
            values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                            {
                                values[line.Substring(0, eq)] = line.Substring(eq + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string text;
            int value;
            if (Values.TryGetValue(key, out text) && int.TryParse(text, out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
