// Stand-in for UnityEngine's core services: Debug, Time, Application, attributes, Screen, Cursor,
// QualitySettings and SystemInfo. Settings of this machine (data path, version) come from the
// environment or the host. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>True (a development build) unless a test sets it.</summary>
        public static bool isDebugBuild = true;
        static void Write(LogType type, object message, Object context = null)
        {
            string text = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.Out.WriteLine(text); else Console.Error.WriteLine(type + ": " + text);
            Application.RaiseLog(text, type == LogType.Exception ? message is Exception e ? e.StackTrace : "" : "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception)
        {
            // Also adds the exception to Engine.Errors before logging it, which Unity does not do.
            Engine.Errors.Add(exception);
            Write(LogType.Exception, exception);
        }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        /// <summary>
        /// Drawing and Break do nothing here; in the Unity editor they draw debug lines and pause
        /// play.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
        public static void Break() { }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static float fixedTime => time;
        public static float fixedUnscaledTime => unscaledTime;
        public static float smoothDeltaTime => deltaTime;
        public static double timeAsDouble => time;
        public static int frameCount { get; private set; }
        static float s_LevelLoadTime;

        /// <summary>
        /// Time moves only when the host calls Advance, and deltaTime is never capped by
        /// maximumDeltaTime as in Unity: Advance(0.5) at timeScale 0.5 gives deltaTime 0.25 while
        /// unscaledTime gains 0.5. realtimeSinceStartup follows the same steps rather than the wall
        /// clock.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
        internal static void LevelLoaded() => s_LevelLoadTime = time;
        internal static void ResetClock()
        {
            timeScale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = s_LevelLoadTime = 0f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsEditor, OSXEditor, LinuxEditor, Android, IPhonePlayer, WebGLPlayer }
    public enum SystemLanguage { English, German, Spanish, French, Chinese, ChineseSimplified, ChineseTraditional, Japanese, Korean, Turkish, Portuguese, Russian, Polish, Unknown }

    public static class Application
    {
        static string s_DataPath;
        /// <summary>From STANDIN_DATA_PATH, else a folder under the system's temp folder; the host may set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                    s_DataPath = Environment.GetEnvironmentVariable("STANDIN_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "standin-data");
                Directory.CreateDirectory(s_DataPath);
                return s_DataPath;
            }
            set { s_DataPath = value; PlayerPrefs.Reload(); }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>"1.0" unless a test sets it.</summary>
        public static string version = "1.0";
        public static string productName = "Game";
        public static string companyName = "";
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        /// <summary>Every address the game asked to open, in order: nothing is opened.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("[stand-in] OpenURL " + url);
        }

        public static bool QuitRequested { get; private set; }
        public static void Quit() => Quit(0);
        /// <summary>
        /// Nothing exits here and exitCode is ignored: Quit only sets QuitRequested and sends
        /// OnApplicationQuit through Messages.Send to each MonoBehaviour on every GameObject, where
        /// Unity closes the player.
        /// </summary>
        public static void Quit(int exitCode)
        {
            QuitRequested = true;
            foreach (GameObject go in Engine.AllGameObjects())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Messages.Send(mb, "OnApplicationQuit", null);
        }
        internal static void ResetQuit() => QuitRequested = false;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string trace, LogType type) => logMessageReceived?.Invoke(text, trace, type);
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// Apart from operatingSystem, these are fixed values, not the device's own as in Unity.
        /// </summary>
        public static string deviceModel => "stand-in";
        public static string deviceUniqueIdentifier => "stand-in";
        public static int systemMemorySize => 8192;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height;
        public int refreshRate;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 96;
        public static bool fullScreen = true;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// Only the current size is listed, and SetResolution below changes width and height at
        /// once, whereas Unity lists the display's modes and applies a new resolution at the end of
        /// the frame.
        /// </summary>
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; fullScreenMode = full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; fullScreen = mode != FullScreenMode.Windowed; }
        public static void SetResolution(int w, int h, FullScreenMode mode, int preferredRefreshRate) => SetResolution(w, h, mode);
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) => SetResolution(w, h, full);
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
        public static Texture2D texture { get; private set; }
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public static class QualitySettings
    {
        /// <summary>
        /// Three fixed levels instead of the project's own list, and SetQualityLevel clamps the
        /// index into them.
        /// </summary>
        static readonly string[] s_Names = { "Low", "Medium", "High" };
        static int s_Level = 2;
        public static string[] names => s_Names;
        public static int vSyncCount = 1;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static Rendering.RenderPipelineAsset renderPipeline;
        public static int antiAliasing;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments, unlike Unity's, whose fields such as
    /// RangeAttribute's min and max can be read.
    /// </summary>
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true)] public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ColorUsageAttribute : PropertyAttribute { public ColorUsageAttribute(bool showAlpha) { } public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } public ContextMenu(string itemName, bool isValidateFunction) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DefaultExecutionOrder : Attribute { public DefaultExecutionOrder(int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute() { } public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t) { } }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad, AfterAssembliesLoaded, BeforeSplashScreen, SubsystemRegistration }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
