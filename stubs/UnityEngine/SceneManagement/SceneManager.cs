// Stand-in for the Unity engine: SceneManager. Scenes are not files here: the host registers a builder
// for each scene name, which creates the scene's start objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> s_builders = new List<KeyValuePair<string, Action>>();
        private static string s_pending;
        private static Scene s_active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset()
        {
            s_builders.Clear();
            s_pending = null;
            s_active = new Scene();
        }

        /// <summary>Not a Unity API: the host's builder of a scene, in build order.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            s_builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static Scene GetActiveScene() { return s_active; }

        public static int sceneCountInBuildSettings { get { return s_builders.Count; } }

        public static void LoadScene(int build_index) { LoadScene(s_builders[build_index].Key); }

        public static void LoadScene(string name)
        {
            if (!s_builders.Exists(b => b.Key == name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_pending = name;
            if (!Engine.InFrame) LoadPending();
        }

        public static void LoadScene(string name, LoadSceneMode mode) { LoadScene(name); }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            LoadScene(name);
            return new AsyncOperation { isDone = true };
        }

        internal static void LoadPending()
        {
            if (s_pending == null) return;
            string name = s_pending;
            s_pending = null;
            foreach (GameObject go in Engine.SceneObjects())
                if (go.transform.parent == null && !go.m_dont_destroy_on_load) Object.DestroyImmediate(go);
            int index = s_builders.FindIndex(b => b.Key == name);
            s_active = new Scene { name = name, buildIndex = index };
            Time.LevelLoaded();
            s_builders[index].Value();
            sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);
        }
    }
}
