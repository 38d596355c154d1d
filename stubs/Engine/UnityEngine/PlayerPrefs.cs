// Stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath, saved on each set.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_File;
        private static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (file != s_File)
            {
                s_File = file;
                s_Values = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                    : new Dictionary<string, object>();
            }
            return s_Values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            // Json.NET reads numbers back as long or double, which ChangeType turns into T, and a
            // value stored as another type gets converted as well, where Unity's typed getters
            // return the default instead.
            return Values().TryGetValue(key, out value) ? (T)System.Convert.ChangeType(value, typeof(T)) : defaultValue;
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }
    }
}
