// Stand-in for the Unity engine: the frame loop, object registry, life cycle and destroy queue
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<float, Action>> s_Timed = new List<KeyValuePair<float, Action>>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static string s_DataFolder;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        public static void RegisterScene(string name, params Type[] rootTypes) { Scenes.Register(name, rootTypes); }
        public static void SetArraySize(Type owner, string field, int count) { Placeholders.SetArraySize(owner, field, count); }
        // a prefab file's own components: Resources.Load of a path under pathPrefix gives a blank prefab holding them
        public static void RegisterPrefab(string pathPrefix, params Type[] components) { Resources.s_Prefabs[pathPrefix] = components; }
        // the kind of asset (AudioClip, Texture2D...) that a Resources folder holds, for loads that do not name a type
        public static void RegisterAsset(string pathPrefix, Type assetType) { Resources.s_Assets[pathPrefix] = assetType; }
        // an animation event, as the clip asset holds it: playing that state or clip sends the message to the animated object after that time
        public static void RegisterAnimationEvent(string stateOrClip, string method, float time = 1f) { AnimationEvents.Register(stateOrClip, method, time); }
        // after AddComponent fills a component: the start lays in what scene and prefab files would hold (button targets)
        public static event Action<Component> ComponentAdded;

        public static string DataFolder
        {
            get
            {
                if (s_DataFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_DataFolder = System.IO.Path.GetFullPath(string.IsNullOrEmpty(env) ? "gamedata" : env);
                }
                return s_DataFolder;
            }
            set
            {
                s_DataFolder = value == null ? null : System.IO.Path.GetFullPath(value);
                PlayerPrefs.Unload();
            }
        }

        public static void Post(Action a) { if (a != null) s_Posted.Enqueue(a); }
        // a key pressed and let go in the next frame (the phone's back key is Escape)
        public static void PressKey(KeyCode key) { Input.s_Key = key; Input.s_KeyFrame = Time.frameCount + 1; }
        // the phone shaken from side to side for the next frames
        public static void Shake(int frames) { Input.s_ShakeUntil = Time.frameCount + 1 + frames; }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            int n = s_Posted.Count;
            Action a;
            while (n-- > 0 && s_Posted.TryDequeue(out a)) Guard(a);
            Coroutines.Tick(Coroutines.Phase.Fixed);
            Each("FixedUpdate");
            // Start runs only after FixedUpdate here, so a behaviour gets no FixedUpdate in the
            // frame it starts. In Unity, Start comes before the first FixedUpdate.
            RunStarts();
            Each("Update");
            Coroutines.Tick(Coroutines.Phase.Update);
            RunInvokes();
            RunTimed();
            RunStarts();
            Each("LateUpdate");
            Coroutines.Tick(Coroutines.Phase.EndOfFrame);
            RunDestroys();
            Scenes.ProcessPending();
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (Object.Alive(go) && go.transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            s_Timed.Clear();
            AnimationEvents.Reset();
            Input.s_KeyFrame = -1;
            Input.s_ShakeUntil = -1;
            Action a;
            while (s_Posted.TryDequeue(out a)) { }
            Coroutines.Clear();
            Scenes.Clear();
            Time.Reset();
            Application.ResetState();
        }

        // sends OnApplicationPause(paused) and OnApplicationFocus(!paused) to every active behaviour
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!Object.Alive(b) || !b.gameObject.activeInHierarchy) continue;
                bool found;
                Messages.Call(b, "OnApplicationPause", paused, true, out found);
                Messages.Call(b, "OnApplicationFocus", !paused, true, out found);
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (Object.Alive(b) && b.gameObject.activeInHierarchy) Messages.Run(b, message);
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started || !Object.Alive(b) || !b.m_Enabled || !b.gameObject.activeInHierarchy) continue;
                if (Messages.Find(b.GetType(), message, 0) != null) Messages.Run(b, message);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_Awoken || !Object.Alive(b) || !b.m_Enabled || !b.gameObject.activeInHierarchy) continue;
                b.m_Started = true;
                Messages.Run(b, "Start");
            }
        }

        // ---- registry ----
        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static List<GameObject> AllGameObjects() { return s_Objects.FindAll(g => Object.Alive(g)); }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!Object.Alive(go) || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (Object.Alive(c) && type.IsInstanceOfType(c)) result.Add(c);
                }
            }
            return result;
        }

        internal static GameObject FindGameObject(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!Object.Alive(go) || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && rooted && t.m_Parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        // ---- components and life cycle ----
        // components that only the prefabs holding them have: a placeholder asked for one has none
        static readonly HashSet<Type> s_PrefabOnly = new HashSet<Type>();
        public static void PrefabOnly(params Type[] components) { s_PrefabOnly.UnionWith(components); }

        internal static bool CanInvent(Type type)
        {
            return CanCreate(type) && !s_PrefabOnly.Contains(type);
        }

        internal static bool CanCreate(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(Transform);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (!CanCreate(type))
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (t != null && go.FindComponent(t) == null && CanCreate(t)) AddComponent(go, t);
                }
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            Attach(go, c);
            Placeholders.Fill(c);
            if (ComponentAdded != null) ComponentAdded(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && go.activeInHierarchy)
            {
                Awake(b);
                if (Object.Alive(b) && b.m_Enabled && !b.m_OnEnableCalled && go.activeInHierarchy) Enable(b);
            }
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !go.m_Asset) s_Behaviours.Add(b);
        }

        static void Awake(MonoBehaviour b)
        {
            b.m_Awoken = true;
            Messages.Run(b, "Awake");
        }

        static void Enable(MonoBehaviour b)
        {
            b.m_OnEnableCalled = true;
            Messages.Run(b, "OnEnable");
        }

        static void Disable(MonoBehaviour b)
        {
            b.m_OnEnableCalled = false;
            Messages.Run(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) ActivateTree(go);
            else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                // a legacy Animation plays its default clip when its object comes on
                if (c is Animation anim && anim.enabled && anim.playAutomatically && anim.clip != null) anim.Play();
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !Object.Alive(b)) continue;
                if (!b.m_Awoken) Awake(b);
                if (Object.Alive(b) && b.m_Enabled && !b.m_OnEnableCalled && go.activeInHierarchy) Enable(b);
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) ActivateTree(t.m_GameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !Object.Alive(b)) continue;
                if (b.m_OnEnableCalled) Disable(b);
                Coroutines.StopAll(b);
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) DeactivateTree(t.m_GameObject);
        }

        internal static void EnabledChanged(Behaviour be)
        {
            MonoBehaviour b = be as MonoBehaviour;
            if (b == null || !Object.Alive(b) || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_OnEnableCalled)
            {
                if (!b.m_Awoken) Awake(b);
                if (Object.Alive(b) && b.m_Enabled) Enable(b);
            }
            else if (!b.m_Enabled && b.m_OnEnableCalled)
            {
                Disable(b);
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_DestroyQueue.FindAll(p => p.Value <= Time.time + 0.00001f);
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.time + 0.00001f);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyTree(go);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                return;
            }
            Component c = obj as Component;
            // Destroying a Transform destroys its whole object here, whereas Unity refuses and
            // logs an error.
            if (c is Transform)
            {
                DestroyNow(c.gameObject);
                return;
            }
            if (c != null)
            {
                DestroyComponent(c);
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
            // a component added while the object was going (by an OnDisable/OnDestroy) goes with it
            foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            go.transform.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_OnEnableCalled) Disable(b);
                Coroutines.StopAll(b);
                CancelInvoke(b, null);
                if (b.m_Awoken) Messages.Run(b, "OnDestroy");
                Coroutines.StopAll(b);
            }
            c.m_Destroyed = true;
        }

        // ---- timed engine work (animation events) ----
        internal static void After(float delay, Action a) { s_Timed.Add(new KeyValuePair<float, Action>(Time.time + delay, a)); }

        static void RunTimed()
        {
            List<KeyValuePair<float, Action>> due = s_Timed.FindAll(p => p.Key <= Time.time + 0.00001f);
            s_Timed.RemoveAll(p => p.Key <= Time.time + 0.00001f);
            foreach (KeyValuePair<float, Action> p in due) Guard(p.Value);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = b, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            s_Invokes.RemoveAll(e => e.Owner == (object)b && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour b, string method)
        {
            return s_Invokes.Exists(e => e.Owner == (object)b && (method == null || e.Method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (!Object.Alive(e.Owner))
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.Due > Time.time + 0.00001f) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else if (e.Repeat == 0f) e.Due = Time.time + Time.deltaTime;
                else s_Invokes.Remove(e);
                if (!e.Owner.gameObject.activeInHierarchy) continue;
                Messages.Run(e.Owner, e.Method);
            }
        }
    }
}
