// Stand-in for the Unity engine (UnityEngine): Application (platform, data folders, quitting) and its enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static readonly Dictionary<LogType, StackTraceLogType> stackTraceTypes = new Dictionary<LogType, StackTraceLogType>();

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage => EngineLoop.SystemLanguage;

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineLoop.DataPath);
                return EngineLoop.DataPath;
            }
        }

        /// <summary>
        /// StreamingAssets is looked for under the program's base directory here, while Unity's
        /// desktop players keep it under Application.dataPath, the player's data folder.
        /// </summary>
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static event Action quitting;
        public static event LowMemoryCallback lowMemory;
        public delegate void LowMemoryCallback();

        /// <summary>No browser here: the URL is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) => stackTraceTypes[logType] = stackTraceType;

        public static StackTraceLogType GetStackTraceLogType(LogType logType) =>
            stackTraceTypes.TryGetValue(logType, out var t) ? t : StackTraceLogType.ScriptOnly;

        internal static void RaiseQuitting()
        {
            if (quitting == null) return;
            foreach (Action h in quitting.GetInvocationList())
            {
                try { h(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
