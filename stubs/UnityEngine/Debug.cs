// Stand-in for the Unity engine: Debug, writing to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>The host's setting (Player --development); false by default, as in a release build.</summary>
        public static bool isDebugBuild { get; set; }

        /// <summary>Not a Unity API: how many errors and exceptions were logged, for the host and the tests.</summary>
        public static int ErrorCount { get; private set; }

        private static void write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Error || type == LogType.Exception) ErrorCount++;
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.RaiseLogMessage(text, type);
        }

        public static void Log(object message) { write(LogType.Log, message); }
        public static void Log(object message, Object context) { write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { write(LogType.Error, message); }
        public static void LogError(object message, Object context) { write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { write(LogType.Exception, exception); }

        public static void Assert(bool condition) { if (!condition) write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) write(LogType.Assert, message); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
}
