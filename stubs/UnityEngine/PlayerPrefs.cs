// Stand-in for UnityEngine's PlayerPrefs: int/float/string values kept in PlayerPrefs.json under
// Application.persistentDataPath, written on Save and on quit, re-read when that folder changes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps prefs as type-tagged strings in a JSON file under persistentDataPath, written by Save;
    /// Unity keeps them in a platform store such as the Windows registry.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _loadedFrom;

        // Values are stored with a type prefix: "i:3", "f:1.5", "s:text".
        private static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                // A new persistentDataPath drops unsaved values and loads that folder's file
                // instead.
                if (_values == null || path != _loadedFrom)
                {
                    _loadedFrom = path;
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static string Get(string key, char type)
        {
            string v;
            return Values.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = "s:" + value;
        }

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            File.WriteAllText(_loadedFrom, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Drops the cache; the next access reads the file again.</summary>
        internal static void Reset()
        {
            _values = null;
            _loadedFrom = null;
        }
    }
}
