// Stand-in for Easy Save 2: values saved in files below Application.persistentDataPath. An id is a
// file name, optionally with "&tag=NAME"; several tags live in one file, kept as a JSON object
// of {"v": value} entries.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T value, string identifier)
    {
        var (path, tag) = Parse(identifier);
        var tags = Read(path);
        tags[tag] = JsonMapper.ToJson(new Dictionary<string, T> { { "v", value } });
        File.WriteAllText(path, JsonMapper.ToJson(tags));
    }

    public static T Load<T>(string identifier)
    {
        var (path, tag) = Parse(identifier);
        var tags = Read(path);
        if (!tags.ContainsKey(tag)) throw new KeyNotFoundException("ES2: no data for " + identifier);
        return JsonMapper.ToObject<Dictionary<string, T>>(tags[tag])["v"];
    }

    public static bool Exists(string identifier)
    {
        var (path, tag) = Parse(identifier);
        return File.Exists(path) && (identifier.IndexOf("&tag=") < 0 || Read(path).ContainsKey(tag));
    }

    static (string, string) Parse(string identifier)
    {
        var at = identifier.IndexOf("&tag=");
        var file = at < 0 ? identifier : identifier.Substring(0, at);
        return (Path.Combine(Application.persistentDataPath, file), at < 0 ? "" : identifier.Substring(at + 5));
    }

    static Dictionary<string, string> Read(string path) =>
        File.Exists(path) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
}
