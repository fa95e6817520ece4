// Stand-in for the Unity engine: PlayerPrefs, kept in one JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static readonly object s_Lock = new object();
        // Each key holds one value: an int, a float or a string.
        static Dictionary<string, object> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        // Drops the in-memory copy; the next access reads the file of the current data folder.
        internal static void Reload()
        {
            lock (s_Lock)
            {
                s_Values = null;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = Load();
                }
                return s_Values;
            }
        }

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        JsonElement e = p.Value;
                        string type = e.GetProperty("t").GetString();
                        JsonElement v = e.GetProperty("v");
                        switch (type)
                        {
                            case "int":
                                values[p.Name] = v.GetInt32();
                                break;
                            case "float":
                                values[p.Name] = v.GetSingle();
                                break;
                            default:
                                values[p.Name] = v.GetString();
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return values;
        }

        static void Write()
        {
            string path = FilePath;
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var kv in Values)
                    {
                        w.WriteStartObject(kv.Key);
                        if (kv.Value is int)
                        {
                            w.WriteString("t", "int");
                            w.WriteNumber("v", (int)kv.Value);
                        }
                        else if (kv.Value is float)
                        {
                            w.WriteString("t", "float");
                            w.WriteNumber("v", (float)kv.Value);
                        }
                        else
                        {
                            w.WriteString("t", "string");
                            w.WriteString("v", (string)kv.Value);
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                // Written aside and moved over, so a crash never leaves half a file.
                string tmp = path + ".tmp";
                File.WriteAllBytes(tmp, stream.ToArray());
                File.Move(tmp, path, true);
            }
        }

        static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (s_Lock)
            {
                Values[key] = value;
                // The file is rewritten on every set, unlike Unity, which keeps changes in memory
                // until Save is called or the application quits.
                Write();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                if (key != null && Values.TryGetValue(key, out v) && v is T)
                {
                    return (T)v;
                }
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                // Like Set, a removed key is written to disk at once, not on the next Save as in
                // Unity.
                if (key != null && Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                Write();
            }
        }
    }
}
