// Stand-in for the Unity engine: GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_dont_destroy_on_load;
        internal bool m_is_asset;
        private bool m_active_self = true;
        private readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool is_asset)
        {
            this.name = name;
            m_is_asset = is_asset;
            m_transform = new Transform();
            m_transform.m_game_object = this;
            m_components.Add(m_transform);
            if (!is_asset) Engine.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken as a tag here, and CompareTag only compares strings; Unity reports
        /// an error for a tag not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_is_asset) return false;
                Transform parent = m_transform.parent;
                return m_active_self && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_active_self == value) return;
            bool was_active = activeInHierarchy;
            m_active_self = value;
            bool now_active = activeInHierarchy;
            if (!was_active && now_active) Engine.Activate(this);
            else if (was_active && !now_active) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Only the first required type is added here; Unity also adds the second and third
            // types that RequireComponent names.
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_game_object = this;
            m_components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return GetComponents<T>(false, false).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool include_inactive)
        {
            List<T> all = GetComponents<T>(true, include_inactive);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool include_inactive) { return GetComponents<T>(true, include_inactive).ToArray(); }

        /// <summary>
        /// Inactive objects are searched here too, unlike Unity, which skips them in this overload.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        private List<T> GetComponents<T>(bool recursive, bool include_inactive)
        {
            List<T> list = new List<T>();
            if (recursive && !include_inactive && !activeInHierarchy && !m_is_asset) return list;
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            if (recursive)
                foreach (Transform child in m_transform.m_children.ToArray())
                    if (include_inactive || child.gameObject.m_active_self)
                        list.AddRange(child.gameObject.GetComponents<T>(true, include_inactive));
            return list;
        }

        public void SendMessage(string method_name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_components.ToArray())
                    if (c is MonoBehaviour && !c.m_destroyed) received |= Engine.CallMessage(c, method_name, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method_name + " has no receiver!");
        }

        /// <summary>
        /// A name with '/' is matched whole here, unlike Unity, which reads it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }
}
