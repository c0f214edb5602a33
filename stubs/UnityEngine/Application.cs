// Stand-in for the Unity engine: Application, as on a device build (never the editor).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static bool s_quitting;

        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; } = System.IO.Path.GetTempPath();
        public static string version { get; set; } = "1.0";
        /// <summary>The store app that installed this one (set by the host; Google Play by default).</summary>
        public static string installerName { get; set; } = "com.android.vending";
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() { Engine.Quit(); }

        public delegate void LogCallback(string condition, string stack_trace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLogMessage(string text, LogType type) { logMessageReceived?.Invoke(text, string.Empty, type); }
    }

    /// <summary>Stand-in for the device's vibration motor: counts the requests.</summary>
    public static class Handheld
    {
        public static int VibrationCount { get; private set; }
        public static void Vibrate() { VibrationCount++; }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Stand-in for Unity's bridge to a Java interface: there is no Java VM here, so the calls come
    /// from the native plug-in stand-ins, through Invoke, as Java's would.
    /// </summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string java_interface) { javaInterfaceName = java_interface; }

        /// <summary>A call from the Java side: the proxy's method of that name runs with the arguments.</summary>
        public virtual object Invoke(string methodName, object[] args)
        {
            Type[] types = Array.ConvertAll(args, arg => arg.GetType());
            System.Reflection.MethodInfo method = GetType().GetMethod(methodName, types);
            return method == null ? null : method.Invoke(this, args);
        }
    }
}
