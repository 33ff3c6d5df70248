// Stand-in for UnityEngine's data services: PlayerPrefs (kept in a file under persistentDataPath),
// JsonUtility (Unity's field rules, the JSON work done by System.Text.Json), Resources and
// TextAsset (files of the project's Resources folder). Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityStandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return s_Values;
            }
        }
        internal static void Reload() => s_Values = null;

        public static void SetInt(string key, int value) => Values[key] = "i" + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = "s" + value;
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Prefs reach the file only when Save is called here, whereas Unity also writes them to
        /// disk by itself when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };
        static readonly JsonSerializerOptions s_Pretty = new JsonSerializerOptions(s_Options) { WriteIndented = true };

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Supported(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Supported(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract;
        }

        static object Empty(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType) return Activator.CreateInstance(t);
            return Cloner.New(t);
        }

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (FieldInfo f in Cloner.SerializedFields(info.Type))
            {
                if (!Supported(f.FieldType)) continue;
                FieldInfo field = f;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => field.GetValue(o) ?? Empty(field.FieldType);
                p.Set = (o, v) => field.SetValue(o, v);
                info.Properties.Add(p);
            }
            Type type = info.Type;
            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { return JsonSerializer.Deserialize(json, type, s_Options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            object read = FromJson(json, objectToOverwrite.GetType());
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (FieldInfo f in Cloner.SerializedFields(objectToOverwrite.GetType()))
                if (doc.RootElement.TryGetProperty(f.Name, out _)) f.SetValue(objectToOverwrite, f.GetValue(read));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text
        {
            get
            {
                string s = System.Text.Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static string s_Path;
        /// <summary>The project's Resources folder: STANDIN_RESOURCES_PATH, else Resources beside the program.</summary>
        public static string FolderPath
        {
            get => s_Path ?? Environment.GetEnvironmentVariable("STANDIN_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            set => s_Path = value;
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(FolderPath, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null) return null;
            // Only text assets load here: a request for any other type gives null, where Unity
            // also loads textures, prefabs and its other asset types.
            if (type == typeof(Object) || type == typeof(TextAsset))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(FolderPath, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(x => x != null).ToArray();
        }
        /// <summary>
        /// Does nothing here, where Unity frees the assets nothing references and returns an
        /// AsyncOperation for the work.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
