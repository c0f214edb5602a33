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

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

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
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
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

        public Component GetComponent(string type_name)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c.GetType().Name == type_name) return c;
            return null;
        }

        public T[] GetComponents<T>() { return GetComponents<T>(false, false).ToArray(); }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>(false, false));
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool include_inactive)
        {
            List<T> all = GetComponents<T>(true, include_inactive);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool include_inactive) { return GetComponents<T>(true, include_inactive).ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool include_inactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = m_transform; t != null; t = t.parent)
                if (include_inactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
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

        public void SendMessage(string method_name) { SendMessage(method_name, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method_name, object value) { SendMessage(method_name, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method_name, SendMessageOptions options) { SendMessage(method_name, null, options); }

        public void SendMessage(string method_name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_components.ToArray())
                    if (c is MonoBehaviour && !c.m_destroyed) received |= Engine.CallMessage(c, method_name, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method_name + " has no receiver!");
        }

        public void BroadcastMessage(string method_name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(method_name, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_transform.m_children.ToArray())
                child.gameObject.BroadcastMessage(method_name, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
