// Stand-in for Unity's PlayerPrefs: typed key/value pairs kept in a JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        public static void SetInt(string key, int value)
        {
            DeleteKeyOnly(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKeyOnly(key);
            Data.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            DeleteKeyOnly(key);
            Data.strings[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        static void DeleteKeyOnly(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        // Engine.Reset: forget every key and remove the file.
        internal static void Reset()
        {
            store = null;
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
    }
}
