using System.IO;
using UnityEngine;

/// <summary>
/// Saves serializable objects as JSON files named after their key in the persistent data folder.
/// </summary>
public static class Storage
{
    public static void SaveData<T>(T data, string key)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(key), JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Returns what was saved under key, or data itself when nothing was.
    /// </summary>
    public static T GetData<T>(T data, string key)
    {
        string path = GetPath(key);
        if (!File.Exists(path))
            return data;

        return JsonUtility.FromJson<T>(File.ReadAllText(path));
    }

    static string GetPath(string key)
    {
        return Path.Combine(Application.persistentDataPath, key + ".json");
    }
}
