// Stand-in for Unity's data services: PlayerPrefs (one JSON file under Application.persistentDataPath),
// JsonUtility (Unity's field rules), Resources (TextAssets read from src/Assets/Resources), Application,
// Debug and WWW. Settings: UNITY_PERSISTENT_DATA_PATH (where PlayerPrefs live), UNITY_DEBUG_BUILD=1
// (Debug.isDebugBuild), UNITY_DATA_PATH (the game's Assets folder; found from the build folder when unset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, WebGLPlayer }

    public enum SystemLanguage { Chinese, English, Japanese, Unknown }

    public static class Application
    {
        static string s_DataPath;

        internal static string dataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                s_DataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); s_DataPath == null && dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets"))) s_DataPath = Path.Combine(dir.FullName, "src", "Assets");
                }
                return s_DataPath;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        internal static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PowerCompany");
            }
        }
        /// <summary>
        /// Always LinuxPlayer, whatever the machine, whereas Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// A fixed value, whereas Unity returns the application identifier set in the project's
        /// player settings.
        /// </summary>
        public static string identifier { get { return "com.example.powercompany"; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Chinese, Japanese and English UI cultures are recognised, and any other
                // culture gives Unknown. Unity's SystemLanguage enum covers many more languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Opens nothing here: prints the address.</summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public interface ILogger { bool logEnabled { get; set; } }

    class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        public static readonly ILogger unityLogger = new Logger();
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD") == "1"; } }

        static void Write(string level, object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine("[" + level + "] " + message);
        }
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        internal static void LogException(Exception e) { Engine.Report(e); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        internal TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from Assets/Resources/path(.json|.txt); art and audio are absent, so anything else is null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset) || string.IsNullOrEmpty(path)) return null;
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file));
            }
            return null;
        }
    }

    public class WWW
    {
        readonly string m_Url;
        public WWW(string url) { m_Url = url; }
        /// <summary>
        /// Always reports finished and never downloads. The text property reads the url as a local
        /// file path and gives null when no such file exists, whereas Unity's WWW fetches the
        /// address over the network.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return File.Exists(m_Url) ? File.ReadAllText(m_Url) : null; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null && s_File == File) return s_Values;
                s_File = File;
                s_Values = new Dictionary<string, object>();
                if (!System.IO.File.Exists(s_File)) return s_Values;
                JsonNode root = JsonNode.Parse(System.IO.File.ReadAllText(s_File));
                foreach (var kv in root["int"].AsObject()) s_Values[kv.Key] = kv.Value.GetValue<int>();
                foreach (var kv in root["string"].AsObject()) s_Values[kv.Key] = kv.Value.GetValue<string>();
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; }

        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var root = new JsonObject();
            foreach (var type in new[] { "int", "string" })
            {
                var section = new JsonObject();
                foreach (var kv in Values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
                {
                    if ((type == "int") == (kv.Value is int))
                        section[kv.Key] = kv.Value is int ? JsonValue.Create((int)kv.Value) : JsonValue.Create((string)kv.Value);
                }
                root[type] = section;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            System.IO.File.WriteAllText(File, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    /// <summary>Unity's JsonUtility: public and [SerializeField] fields of [Serializable] types, arrays and List&lt;T&gt;.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)Read(JsonNode.Parse(json), typeof(T)); }

        /// <summary>An object made with its parameterless constructor, public or not, else without one.</summary>
        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => Cloner.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType));
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type type)
        {
            if (type == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? ""));
            else if (type == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (type.IsEnum) sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture));
            else if (type == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double)) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (type.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (typeof(IList).IsAssignableFrom(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                int i = 0;
                foreach (object item in (IEnumerable)v ?? new object[0])
                {
                    if (i++ > 0) sb.Append(',');
                    WriteValue(sb, item, element);
                }
                sb.Append(']');
            }
            else WriteObject(sb, v ?? Create(type));
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null) return type == typeof(string) ? "" : null;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(float) || type == typeof(double)) return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<long>(), type, CultureInfo.InvariantCulture);
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => Read(n, element)).ToList();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                }
                return list;
            }
            object obj = Create(type);
            JsonObject json = node.AsObject();
            foreach (FieldInfo f in Fields(type))
            {
                JsonNode value;
                if (json.TryGetPropertyValue(f.Name, out value)) f.SetValue(obj, Read(value, f.FieldType));
            }
            return obj;
        }
    }
}
