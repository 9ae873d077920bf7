// Stands in for the engine's PlayerPrefs (the device's key-value store). Here: one JSON object in
// <persistentDataPath>/PlayerPrefs.json (ints as numbers, strings as strings), read on first use and
// written again on every change, so a tester can read or seed it. Reload() drops the cache (Host.Reset).
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
            file = null;
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (!File.Exists(file)) return;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file),
                new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
                else if (p.Value.ValueKind == JsonValueKind.Number)
                {
                    if (p.Value.TryGetInt32(out int i)) values[p.Name] = i;
                    else values[p.Name] = (float)p.Value.GetDouble();
                }
            }
        }

        /// <summary>
        /// Every SetInt, SetString and effective DeleteKey calls this to rewrite the whole file at
        /// once, whereas Unity holds changes in memory until PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Write()
        {
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> kv in values)
                {
                    if (kv.Value is int i) w.WriteNumber(kv.Key, i);
                    else if (kv.Value is float f) w.WriteNumber(kv.Key, f);
                    else w.WriteString(kv.Key, (string)kv.Value);
                }
                w.WriteEndObject();
            }
            File.WriteAllText(file, Encoding.UTF8.GetString(stream.ToArray()));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Write();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }
    }
}
