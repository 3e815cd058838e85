// Stand-in for the Unity engine: scenes built from the table the start registers
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Handle;
        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_Name == null ? -1 : UnityEngine.Scenes.IndexOf(m_Name); } }
        public bool isLoaded { get { return m_Name != null; } }
        public bool IsValid() { return m_Name != null; }
        public int handle { get { return m_Handle; } }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return UnityEngine.Scenes.Active; }
        public static int sceneCountInBuildSettings { get { return UnityEngine.Scenes.Count; } }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { UnityEngine.Scenes.Request(sceneName, mode, null); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(UnityEngine.Scenes.NameAt(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            UnityEngine.Scenes.Request(sceneName, mode, op);
            return op;
        }

        internal static void Raise(Scene from, Scene to, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single && activeSceneChanged != null)
            {
                try { activeSceneChanged(from, to); } catch (Exception e) { Debug.LogException(e); }
            }
            if (sceneLoaded != null)
            {
                try { sceneLoaded(to, mode); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    static class Scenes
    {
        static readonly List<string> s_Order = new List<string>();
        static readonly Dictionary<string, Type[]> s_Table = new Dictionary<string, Type[]>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        static int s_Handle;
        internal static Scene Active;

        internal static void Register(string name, Type[] roots)
        {
            if (!s_Table.ContainsKey(name)) s_Order.Add(name);
            s_Table[name] = roots ?? new Type[0];
        }

        internal static int Count { get { return s_Order.Count; } }
        internal static int IndexOf(string name) { return s_Order.IndexOf(name); }
        /// <summary>
        /// An index outside the table gives a made-up name that later loads as an empty scene,
        /// while Unity reports an invalid build index and loads nothing.
        /// </summary>
        internal static string NameAt(int index) { return index >= 0 && index < s_Order.Count ? s_Order[index] : "Scene" + index; }

        internal static void Request(string name, LoadSceneMode mode, AsyncOperation op)
        {
            s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
            s_PendingOps.Add(op);
        }

        internal static void Clear()
        {
            s_Pending.Clear();
            s_PendingOps.Clear();
            Active = default(Scene);
        }

        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                AsyncOperation op = s_PendingOps[0];
                if (op != null && !op.allowSceneActivation)
                {
                    op.m_Progress = 0.9f;
                    return;
                }
                KeyValuePair<string, LoadSceneMode> p = s_Pending[0];
                s_Pending.RemoveAt(0);
                s_PendingOps.RemoveAt(0);
                Load(p.Key, p.Value);
                if (op != null) op.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Type[] roots;
            if (!s_Table.TryGetValue(name, out roots))
            {
                // Unity instead reports a scene missing from the build settings and loads nothing.
                Debug.Log("Scene '" + name + "' is not in the scene table: loading an empty scene");
                roots = new Type[0];
            }
            Scene from = Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.AllGameObjects())
                {
                    if (Object.Alive(go) && go.transform.parent == null && !go.m_DontDestroy) Engine.DestroyNow(go);
                }
            }
            Scene to = new Scene { m_Name = name, m_Handle = ++s_Handle };
            if (mode == LoadSceneMode.Single)
            {
                Active = to;
                Time.LevelLoaded();
            }
            List<GameObject> created = new List<GameObject>();
            foreach (Type t in roots)
            {
                GameObject go = new GameObject(t.Name);
                go.m_ActiveSelf = false;
                go.m_SceneObject = true;
                go.AddComponent(t);
                created.Add(go);
            }
            foreach (GameObject go in created) go.SetActive(true);
            SceneManager.Raise(from, to, mode);
        }
    }
}
