// Singleton MonoBehaviour base: one instance of T, found in the scene or made on first use (from its prefab when named).
using System;
using UnityEngine;

namespace FENVELIX
{
    /// <summary>
    /// Instance looks for an existing T in the scene first and only calls Create when none is
    /// found; it calls InitOnce on every access, so Init runs lazily on the first read of Instance.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        /// <summary>
        /// One cached component per closed type T. Unity's overloaded == makes a destroyed
        /// component compare equal to null, so after destruction the next Instance read searches
        /// and creates again.
        /// </summary>
        private static T instance;
        /// <summary>
        /// Per-component flag, so Init runs at most once for each component even though Instance
        /// calls InitOnce on every access.
        /// </summary>
        private bool isInitialized;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = UnityEngine.Object.FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = Create();
                    }
                }
                instance.InitOnce();
                return instance;
            }
        }

        private static T Create()
        {
            ResourceAttribute attr = (ResourceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ResourceAttribute));
            // The prefab is used only when the attribute names a resource that actually loads;
            // otherwise a bare GameObject is made.
            GameObject prefab = attr != null && !string.IsNullOrEmpty(attr.Name) ? Resources.Load<GameObject>(attr.Name) : null;
            GameObject go = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
            go.name = typeof(T).Name;
            if (attr != null && attr.IsChildOfUIRoot)
            {
                UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
                if (root != null)
                {
                    go.transform.parent = root.transform;
                    go.transform.localScale = Vector3.one;
                }
            }
            // With no attribute the object always survives scene loads. Only a root object is
            // passed to DontDestroyOnLoad, so a copy placed under UIRoot is skipped.
            if ((attr == null || attr.IsDontDestroy) && go.transform.parent == null)
            {
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            T component = go.GetComponent<T>();
            // A prefab may already carry T, and adding a second one would leave two components.
            return component != null ? component : go.AddComponent<T>();
        }

        private void InitOnce()
        {
            if (!isInitialized)
            {
                isInitialized = true;
                Init();
            }
        }

        protected virtual void Init()
        {
        }
    }
}
