// Stand-in for the Unity engine: the player loop that the host drives frame by frame.
// Not a Unity API: the host (Player) and the tests call Engine.Reset, Engine.Step and Engine.RunFrames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FRAMES_PER_SECOND = 60;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_destroy_queue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly Dictionary<string, MethodInfo> s_method_cache = new Dictionary<string, MethodInfo>();
        private static bool s_in_frame;

        private class InvokeEntry
        {
            public MonoBehaviour m_owner;
            public string m_method_name;
            public float m_time;
            public float m_repeat_rate;
        }

        /// <summary>Starts a fresh engine: no objects, the clock at zero, PlayerPrefs read from data_path.</summary>
        public static void Reset(string data_path)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_destroy_queue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_in_frame = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            AssetBundle.Reset();
            SceneManagement.SceneManager.Reset();
            Directory.CreateDirectory(data_path);
            Application.persistentDataPath = data_path;
            Application.s_quitting = false;
            PlayerPrefs.Load();
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame, destruction.</summary>
        public static void Step()
        {
            s_in_frame = true;
            Time.Advance();
            Input.NextFrame();
            RunStarts();
            // Runs as many fixed steps as the clock needs, with no cap, while Unity limits a
            // frame's catch-up through Time.maximumDeltaTime.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                ResumeCoroutines(Coroutine.WaitKind.FixedUpdate);
            }
            CallAll("Update");
            ResumeCoroutines(Coroutine.WaitKind.Frame);
            RunInvokes();
            CallAll("LateUpdate");
            ResumeCoroutines(Coroutine.WaitKind.EndOfFrame);
            s_in_frame = false;
            ProcessDestroyQueue();
            SceneManagement.SceneManager.LoadPending();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !Application.s_quitting; i++) Step();
        }

        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds * FRAMES_PER_SECOND)); }

        /// <summary>The application is paused (sent to the background) or resumed, as the OS would do it.</summary>
        public static void SetPaused(bool paused) { CallAll("OnApplicationPause", paused); }

        /// <summary>The application quits: OnApplicationQuit on every object, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            if (Application.s_quitting) return;
            Application.s_quitting = true;
            CallAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static bool InFrame { get { return s_in_frame; } }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static List<GameObject> SceneObjects()
        {
            return s_objects.FindAll(go => !go.m_destroyed);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.m_is_asset) s_behaviours.Add(mb);
            if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Takes a built hierarchy out of the scene, as a prefab asset that Instantiate copies.</summary>
        internal static void MakeAsset(GameObject go)
        {
            go.m_is_asset = true;
            s_objects.Remove(go);
            foreach (Component c in go.m_components)
                if (c is MonoBehaviour mb) Forget(mb);
            foreach (Transform child in go.transform.m_children) MakeAsset(child.gameObject);
        }

        private static void Wake(Behaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                CallMessage(b, "Awake");
            }
            if (b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy) CallMessage(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is Behaviour b && !c.m_destroyed) Wake(b);
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b && b.m_awoken && b.enabled && !c.m_destroyed) CallMessage(b, "OnDisable");
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroy_queue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in s_destroy_queue.ToArray())
            {
                if (entry.Value > Time.time) continue;
                s_destroy_queue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyHierarchy(go);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (obj is Transform)
            {
                // Destroying a Transform destroys its whole game object here, while Unity refuses
                // and logs an error.
                DestroyNow(((Transform)obj).gameObject);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.m_awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) CallMessage(b, "OnDisable");
                    CallMessage(b, "OnDestroy");
                }
                c.m_destroyed = true;
                c.gameObject?.m_components.Remove(c);
                if (c is MonoBehaviour mb) Forget(mb);
            }
            else
            {
                CallMessage(obj, "OnDestroy");
                obj.m_destroyed = true;
            }
        }

        private static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b && b.m_awoken) CallMessage(b, "OnDestroy");
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        private static void Forget(MonoBehaviour mb)
        {
            s_behaviours.Remove(mb);
            StopCoroutines(mb, co => true);
            CancelInvokes(mb);
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            bool started_any = true;
            while (started_any)
            {
                started_any = false;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    if (mb.m_started || !IsLive(mb)) continue;
                    mb.m_started = true;
                    started_any = true;
                    CallMessage(mb, "Start");
                }
            }
        }

        private static void CallAll(string method_name, object value = null)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (IsLive(mb) && (mb.m_started || method_name.StartsWith("OnApplication"))) CallMessage(mb, method_name, value);
        }

        private static MethodInfo FindMethod(Type type, string method_name)
        {
            string key = type.FullName + ":" + method_name;
            if (s_method_cache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method_name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            s_method_cache[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name, as Unity does; a coroutine it returns is started.</summary>
        internal static bool CallMessage(object target, string method_name, object value = null)
        {
            MethodInfo m = FindMethod(target.GetType(), method_name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
                // Any message method that returns an enumerator is started as a coroutine here,
                // Update included, while Unity refuses Update, LateUpdate and FixedUpdate as
                // coroutines.
                if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_owner, owner) && match(co))
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                }
            }
        }

        private static void ResumeCoroutines(Coroutine.WaitKind phase)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || !co.IsReady(phase)) continue;
                Advance(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                if (co.m_stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_done) return;
                if (!more) { co.m_stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.Wait(yielded);
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_coroutines.Remove(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method_name, float time, float repeat_rate)
        {
            s_invokes.Add(new InvokeEntry { m_owner = owner, m_method_name = method_name, m_time = Time.time + time, m_repeat_rate = repeat_rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, owner));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_invokes.ToArray())
            {
                if (entry.m_time > Time.time || !s_invokes.Contains(entry)) continue;
                if (entry.m_repeat_rate > 0f) entry.m_time += entry.m_repeat_rate;
                else s_invokes.Remove(entry);
                if (!entry.m_owner.m_destroyed && entry.m_owner.gameObject.activeInHierarchy) CallMessage(entry.m_owner, entry.m_method_name);
            }
        }
    }
}
