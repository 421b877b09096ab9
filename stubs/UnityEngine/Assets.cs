// Stand-in for the Unity engine: the application, PlayerPrefs kept in a file, assets loaded from
// the project's Resources folder, and JsonUtility handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }
    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Application
    {
        static string persistent = Path.Combine(Path.GetTempPath(), "unity-standin");

        /// <summary>Where PlayerPrefs and the saves go; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistent); return persistent; }
            // Unity's persistentDataPath has no setter; this stub lets it be changed and creates
            // the folder whenever it is read.
            set => persistent = value;
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);

        /// <summary>
        /// Only logs the address here, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        /// <summary>
        /// Only logs here, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() => Debug.Log("Application.Quit");
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>A plain device stand-in: the movie is not shown, only reported in the log.</summary>
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }

    /// <summary>Kept as JSON in PlayerPrefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (loadedFrom != file)
            {
                values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
                loadedFrom = file;
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            // The whole file is written on every set, unlike Unity, which writes PlayerPrefs to
            // disk on Save or when the application quits.
            File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out object v) && v is long l ? (int)l : v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }

        /// <summary>
        /// The rect and pivot are ignored here, unlike Unity, whose sprite covers that part of the
        /// texture and uses that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Assets from the Resources folder beside the program: .json and .txt as TextAsset, .png as Sprite, .wav as AudioClip.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Path.GetFileNameWithoutExtension(f) == name)
                .Select(f => Read(f, type)).FirstOrDefault(a => a != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => Read(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        static Object Read(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string key = file + "|" + type.Name;
            if (cache.TryGetValue(key, out Object asset))
                return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            if ((ext == ".json" || ext == ".txt") && type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset { text = File.ReadAllText(file), name = name };
            else if (ext == ".png" && (type.IsAssignableFrom(typeof(Sprite)) || type == typeof(Texture2D)))
            {
                byte[] png = File.ReadAllBytes(file);
                // Only the size is taken from the PNG header; no pixels are loaded, unlike a
                // texture in Unity.
                var texture = new Texture2D { name = name, width = BigEndian(png, 16), height = BigEndian(png, 20) };
                asset = type == typeof(Texture2D) ? (Object)texture : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else if (ext == ".wav" && type.IsAssignableFrom(typeof(AudioClip)))
                asset = new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
            if (asset != null)
                cache[key] = asset;
            return asset;
        }

        static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

        /// <summary>The data chunk's size over the format chunk's byte rate.</summary>
        static float WavLength(byte[] wav)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, at, 4);
                int size = BitConverter.ToInt32(wav, at + 4);
                if (id == "fmt ")
                    byteRate = BitConverter.ToInt32(wav, at + 16);
                if (id == "data")
                    return byteRate == 0 ? 0 : (float)size / byteRate;
                at += 8 + size + (size & 1);
            }
            return 0;
        }
    }

    /// <summary>Public and [SerializeField] fields only, as the engine serializes them.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<MemberInfo>();
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !typeof(Object).IsAssignableFrom(f.FieldType)));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}
