// Stand-in for Easy Save 3: a key/value store in "SaveFile.es3" under Application.persistentDataPath, a JSON object of key -> {type, value}.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Holds no options here, whereas Easy Save's ES3Settings carries the location, format and
/// encryption of the save.
/// </summary>
public class ES3Settings { }

public class ES3SerializableSettings : ES3Settings { }

public static class ES3
{
    const string DefaultFile = "SaveFile.es3";

    static string PathOf(string file) { return Path.Combine(Application.persistentDataPath, file); }

    static JsonObject Read()
    {
        string path = PathOf(DefaultFile);
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
    }

    static void Write(JsonObject data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(DefaultFile), data.ToJsonString());
    }

    public static void Save<T>(string key, T value)
    {
        var data = Read();
        data[key] = new JsonObject { ["type"] = typeof(T).FullName, ["value"] = JsonSerializer.SerializeToNode(value) };
        Write(data);
    }

    public static T Load<T>(string key)
    {
        var data = Read();
        if (!data.ContainsKey(key)) throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + DefaultFile + "\".");
        return data[key]["value"].Deserialize<T>();
    }

    public static T Load<T>(string key, T defaultValue)
    {
        var data = Read();
        return data.ContainsKey(key) ? data[key]["value"].Deserialize<T>() : defaultValue;
    }

    public static void DeleteKey(string key)
    {
        var data = Read();
        if (data.Remove(key)) Write(data);
    }

    public static void DeleteFile(string file)
    {
        if (File.Exists(PathOf(file))) File.Delete(PathOf(file));
    }
}
