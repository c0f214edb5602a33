// Stand-in for the Unity engine: SceneManager. Scenes are not files here: the host registers a builder
// for each scene name, which creates the scene's start objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static string s_pending;

        internal static void Reset()
        {
            s_builders.Clear();
            s_pending = null;
        }

        /// <summary>Not a Unity API: the host's builder of a scene.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            s_builders[name] = builder;
        }

        /// <summary>As in Unity, a load asked for during a frame happens at its end; outside a frame, at once.</summary>
        public static void LoadScene(string name)
        {
            if (!s_builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_pending = name;
            if (!Engine.InFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (s_pending == null) return;
            string name = s_pending;
            s_pending = null;
            foreach (GameObject go in Engine.SceneObjects())
                if (go.transform.parent == null && !go.m_dont_destroy_on_load) Object.DestroyImmediate(go);
            s_builders[name]();
        }
    }
}
