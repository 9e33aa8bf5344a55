// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept as plain JSON in a file, and
// Resources read from the Resources folder beside the game's assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) : new Dictionary<string, object>();
                }
                return prefs;
            }
        }

        internal static void Unload() { prefs = null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && (value is long || value is int) ? Convert.ToInt32(value) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }
    }

    /// <summary>
    /// One cached instance per path: a ScriptableObject from Resources/path.json, whose Sprite fields
    /// are written as their Resources paths, or a blank Sprite for Resources/path.png.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new SpriteConverter() }
        };

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Unload() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            Object asset;
            // The cache is keyed by path alone. A path first loaded as one type answers every
            // later call with that asset, so Load<T> of another type then gives null. Unity's
            // Resources.Load looks for an asset of the type asked for.
            if (cache.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = Path.Combine(Root, path);
            if (type == typeof(Sprite) && File.Exists(file + ".png"))
            {
                asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            }
            else if (type != typeof(Sprite) && File.Exists(file + ".json"))
            {
                asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file + ".json"), type, settings);
            }
            else
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            // Only PNG files are listed, so LoadAll finds sprites but no JSON assets. Unity's
            // LoadAll returns every asset of type T in the folder.
            return !Directory.Exists(folder) ? new T[0] : Directory.GetFiles(folder, "*.png").OrderBy(f => f)
                .Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).Where(a => a != null).ToArray();
        }

        private class SpriteConverter : JsonConverter
        {
            public override bool CanWrite { get { return false; } }
            public override bool CanConvert(Type objectType) { return objectType == typeof(Sprite); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.Value == null ? null : Load<Sprite>((string)reader.Value);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { }
        }
    }
}
