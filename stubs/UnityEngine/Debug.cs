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
        public static void LogWarning(object message) { write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { write(LogType.Warning, message); }
        public static void LogError(object message) { write(LogType.Error, message); }
        public static void LogError(object message, Object context) { write(LogType.Error, message); }
        public static void LogException(Exception exception) { write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { write(LogType.Exception, exception); }


    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
}
