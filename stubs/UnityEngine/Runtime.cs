// Stand-in of the Unity engine: Time, Debug, Application, PlayerPrefs (kept in a file) and the attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime always equals unscaledDeltaTime here, with no timeScale and no
            // maximumDeltaTime cap, while Unity scales deltaTime by timeScale and clips it to
            // maximumDeltaTime.
            deltaTime = dt;

            time += deltaTime;
        }

        internal static void Reset()
        {

            frameCount = 0;
            time = deltaTime = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        // Where the log goes: standard output unless the host says otherwise.
        public static Action<string> Output = Console.WriteLine;

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context is dropped here and in the LogError overload below; Unity uses it to point
        /// the console entry at that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogError(object message) { Write(LogType.Error, message, GameStack()); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, GameStack()); }

        // An error carries the game's frames that led to it, down to the player loop, one a line as Unity
        // hands them to the log handlers ("Class:Method(Types) (at file:line)").
        static string GameStack()
        {
            var lines = new List<string>();
            bool inGame = false;
            foreach (StackFrame frame in new StackTrace(1, true).GetFrames() ?? new StackFrame[0])
            {
                var method = frame.GetMethod();
                bool engine = method?.DeclaringType != null && (method.DeclaringType.Assembly == typeof(Debug).Assembly || method.DeclaringType.Namespace == "System.Reflection");
                if (engine && inGame)
                    break;
                if (engine || method == null)
                    continue;
                inGame = true;
                string at = frame.GetFileName() == null ? "" : " (at " + frame.GetFileName() + ":" + frame.GetFileLineNumber() + ")";
                lines.Add(method.DeclaringType + ":" + method.Name + "(" + string.Join(",", method.GetParameters().Select(p => p.ParameterType.Name)) + ")" + at);
            }
            return string.Join("\n", lines);
        }

        public static void LogException(Exception exception)
        {
            // The game's own frame where it failed, as Unity's console shows the top of the trace.
            string at = (exception.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            // The condition handed to the log callbacks also ends with that frame, where Unity's
            // holds the exception type and message alone; the stack trace passed is .NET's own
            // text, not Unity's Class:Method lines.
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (string.IsNullOrEmpty(at) ? "" : " " + at), exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Output(type == LogType.Log ? text : type.ToString().ToUpperInvariant() + ": " + text);
            Application.Report(text, stackTrace, type);
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static readonly List<LogCallback> logCallbacks = new List<LogCallback>();
        static string root;

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallbacks.Clear();
            if (handler != null)
                logCallbacks.Add(handler);
        }

        // As in Unity, the handler hears the main thread's messages only.
        internal static void Report(string condition, string stackTrace, LogType type)
        {
            if (System.Threading.Thread.CurrentThread != EngineHost.MainThread)
                return;
            foreach (LogCallback cb in logCallbacks.ToList())
                cb(condition, stackTrace, type);
        }

        // The project folder: the nearest folder above the working directory that holds Game.sln.
        static string Root
        {
            get
            {
                if (root != null)
                    return root;
                for (string dir = Environment.CurrentDirectory; dir != null; dir = Path.GetDirectoryName(dir))
                    if (File.Exists(Path.Combine(dir, "Game.sln")))
                        return root = dir;
                return root = Environment.CurrentDirectory;
            }
        }

        public static string dataPath { get { return Path.Combine(Root, "Assets"); } }

        // Where PlayerPrefs and the game's own files are kept; PLAYER_DATA moves it.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYER_DATA") ?? Path.Combine(Root, "Library", "PersistentData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }


        // Taken from LANG (or LC_ALL), as a phone reports its system language.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang))
                    lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                lang = lang.Split('.')[0].Replace('-', '_');
                if (lang.StartsWith("zh"))
                    return lang.EndsWith("TW") || lang.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string code = lang.Split('_')[0];
                var codes = new Dictionary<string, SystemLanguage>
                {
                    { "en", SystemLanguage.English }, { "de", SystemLanguage.German }, { "fr", SystemLanguage.French },
                    { "es", SystemLanguage.Spanish }, { "it", SystemLanguage.Italian }, { "pt", SystemLanguage.Portuguese },
                    { "ru", SystemLanguage.Russian }, { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean },
                    { "ar", SystemLanguage.Arabic }, { "tr", SystemLanguage.Turkish }, { "th", SystemLanguage.Thai },
                    { "vi", SystemLanguage.Vietnamese }, { "id", SystemLanguage.Indonesian }, { "nl", SystemLanguage.Dutch },
                    { "pl", SystemLanguage.Polish }
                };
                return codes.TryGetValue(code, out SystemLanguage l) ? l : code == "" || code == "C" || code == "POSIX" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        // The host watches this to end the run.
        public static event Action quitting;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Only a log line and the quitting event come of this, and the run goes on unless a
            // handler ends it, while a Unity player shuts down.
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            // The address is only logged; Unity hands it to the system to open.
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }

        // Reads the file again (another run, or a test that moved PLAYER_DATA).
        public static void Reload()
        {
            values = null;
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every change is written to the file at once, while Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that can be assigned, unlike Unity, where width and height report the
        /// actual window and have no setter.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped, while Unity's RangeAttribute keeps them in min and max for the
        /// Inspector slider; in neither case does it clamp the field.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
