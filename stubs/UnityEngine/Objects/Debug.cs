// Stand-in for the Unity engine (UnityEngine): Debug logging to standard output, one line per message.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum StackTraceLogType { None, ScriptOnly, Full }

    public static class Debug
    {
        static void Write(string line) => Console.Out.WriteLine(line);

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        /// <summary>The exception and where it was thrown (its innermost frame), as the engine's console shows it.</summary>
        public static void LogException(Exception exception)
        {
            var frame = exception.StackTrace?.Split('\n')[0].Trim();
            Write("Exception: " + exception.GetType().Name + ": " + exception.Message + (frame != null ? " (" + frame + ")" : ""));
        }
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }
}
