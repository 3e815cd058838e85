// Stand-in for the Unity engine: GameObject (active state, components, messages)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models a GameObject as a name, a Transform placed first in an ordered component list, and an
    /// active flag checked up the parent chain. Searches skip destroyed components. On placeholder
    /// objects, a search that finds nothing can add a component instead. Messages go through
    /// Messages.SendToObject, and registration, adding and lookup go through Engine.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal bool m_Placeholder;
        internal bool m_SceneObject;
        internal bool m_Asset;
        internal int m_Depth;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when a tag that is not defined is
        /// set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        /// <summary>
        /// Always the active scene, unlike Unity, which gives the scene the object belongs to.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene(); } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_Asset) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (Alive(c) && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // On a placeholder object, a missing component that Engine can invent is added and
            // returned, unlike Unity, which returns null.
            if (c == null && m_Placeholder && Engine.CanInvent(type)) c = AddComponent(type);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (Alive(c) && c.GetType().Name == type) return c;
            }
            return null;
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> l = new List<Component>();
            Collect(type, includeInactive, l, true);
            if (l.Count > 0) return l[0];
            // As in GetComponent, a placeholder gets a new component where Unity would return
            // null.
            if (m_Placeholder && Engine.CanInvent(type)) return AddComponent(type);
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy && t != m_Transform) continue;
                Component c = t.m_GameObject.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component[] GetComponents(Type type) { return m_Components.FindAll(c => Alive(c) && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return m_Components.FindAll(c => Alive(c) && c is T).ConvertAll(c => (T)(object)c).ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> l = new List<Component>();
            Collect(type, includeInactive, l, false);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren<T>(false, results); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> l = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                l.AddRange(t.m_GameObject.GetComponents<T>());
            }
            return l.ToArray();
        }

        internal void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
            {
                if (Alive(c) && type.IsInstanceOfType(c))
                {
                    into.Add(c);
                    if (firstOnly) return;
                }
            }
            foreach (Transform ch in m_Transform.m_Children.ToArray())
            {
                ch.m_GameObject.Collect(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = Messages.SendToObject(this, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy) return false;
            bool any = Messages.SendToObject(this, methodName, parameter);
            foreach (Transform ch in m_Transform.m_Children.ToArray()) any |= ch.m_GameObject.Broadcast(methodName, parameter);
            return any;
        }

        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllGameObjects().FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }
}
