// Replacement for Easy Save 3 (a save-file library): one JSON file per save path under Application.persistentDataPath, one entry per key.
using System.Collections.Generic;
using System.IO;
using ES3Internal;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ES3Settings
{
    public static ES3Settings defaultSettings = new ES3Settings();

    public string path = "SaveFile.es3";
}

public static class ES3
{
    public static void Save<T>(string key, T value)
    {
        Save(key, value, ES3Settings.defaultSettings.path);
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        var file = ES3Json.LoadFile(filePath);
        // The value is stored bare under its key, without the __type and value wrapper that Easy
        // Save writes, so files written by Easy Save itself do not load the same way through this
        // stub.
        file[key] = ES3Json.Write(value, ES3TypeMgr.GetOrCreateES3Type(value == null ? typeof(T) : value.GetType()));
        ES3Json.SaveFile(filePath, file);
    }

    public static T Load<T>(string key)
    {
        return Load<T>(key, ES3Settings.defaultSettings.path);
    }

    public static T Load<T>(string key, string filePath)
    {
        return ES3Json.Read<T>(ES3Json.Entry(ES3Json.LoadFile(filePath), key), ES3TypeMgr.GetOrCreateES3Type(typeof(T)));
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        return KeyExists(key, filePath) ? Load<T>(key, filePath) : defaultValue;
    }

    public static void LoadInto<T>(string key, T obj) where T : class
    {
        LoadInto(key, ES3Settings.defaultSettings.path, obj);
    }

    public static void LoadInto<T>(string key, string filePath, T obj) where T : class
    {
        ES3Json.ReadInto(ES3Json.Entry(ES3Json.LoadFile(filePath), key), obj);
    }

    public static bool KeyExists(string key)
    {
        return KeyExists(key, ES3Settings.defaultSettings.path);
    }

    public static bool KeyExists(string key, string filePath)
    {
        return ES3Json.LoadFile(filePath).ContainsKey(key);
    }

    public static bool FileExists()
    {
        return FileExists(ES3Settings.defaultSettings.path);
    }

    public static bool FileExists(string filePath)
    {
        return File.Exists(ES3Json.FullPath(filePath));
    }

    public static void DeleteFile()
    {
        DeleteFile(ES3Settings.defaultSettings.path);
    }

    public static void DeleteFile(string filePath)
    {
        File.Delete(ES3Json.FullPath(filePath));
    }

    static void EngineReset()
    {
        ES3Settings.defaultSettings = new ES3Settings();
    }
}

public class ES3File
{
    readonly JObject cache;

    public ES3File(string filePath)
    {
        cache = ES3Json.LoadFile(filePath);
    }

    public bool KeyExists(string key)
    {
        return cache.ContainsKey(key);
    }

    public void LoadInto<T>(string key, T obj) where T : class
    {
        ES3Json.ReadInto(ES3Json.Entry(cache, key), obj);
    }

    public void Clear()
    {
        cache.RemoveAll();
    }
}

namespace ES3Internal
{
    static class ES3Json
    {
        internal static string FullPath(string path)
        {
            return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
        }

        internal static JObject LoadFile(string path)
        {
            string full = FullPath(path);
            // A missing file reads as an empty one in this stub, so loading any key from it throws
            // KeyNotFoundException, where Easy Save throws FileNotFoundException.
            return File.Exists(full) ? JObject.Parse(File.ReadAllText(full)) : new JObject();
        }

        internal static void SaveFile(string path, JObject file)
        {
            string full = FullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, file.ToString());
        }

        internal static JToken Entry(JObject file, string key)
        {
            if (!file.TryGetValue(key, out var token)) throw new KeyNotFoundException("Key \"" + key + "\" was not found in the save file.");
            return token;
        }

        internal static JToken Write(object value, ES3Type type)
        {
            if (value == null || (value is Object o && o == null)) return JValue.CreateNull();
            var writer = new ES3Writer();
            type.Write(value, writer);
            return writer.token ?? new JObject();
        }

        internal static T Read<T>(JToken token, ES3Type type)
        {
            if (token == null || token.Type == JTokenType.Null) return default;
            return (T)type.Read<T>(new ES3Reader(token));
        }

        internal static void ReadInto<T>(JToken token, T obj)
        {
            ES3TypeMgr.GetOrCreateES3Type(obj.GetType()).ReadInto<T>(new ES3Reader(token), obj);
        }

        internal static object Create(System.Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(type.Name).AddComponent(type);
            return System.Activator.CreateInstance(type, true);
        }

        // A scene object is found again by its name.
        internal static object FindRef(string name, System.Type type)
        {
            var go = name == null ? null : GameObject.Find(name);
            if (go == null) return null;
            if (type == typeof(GameObject)) return go;
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }
    }
}
