/*
 * Builds a MonoBehaviour component from a prefab that is described by an attribute on the
 * component's class. A component class derives from FactoryPrefab of itself and carries
 * FactoryPrefabAttribute. GetInstance reads that attribute, spawns the prefab through ObjectPool,
 * then names and parents the object. Last, it calls the InitObject hook and hands the component
 * back.
 */
using System;
using System.Reflection;
using FENVELIX.WelleVik;
using UnityEngine;

namespace FENVELIX
{
    /// <summary>
    /// Inherited = true lets a subclass of a decorated component use the base class's settings when
    /// GetInstance looks up the attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class FactoryPrefabAttribute : System.Attribute
    {
        public string Name;
        public string ResourcePath;
        public Vector3 Position = Vector3.one;
        /// <summary>
        /// Defaults to true, so spawned objects go under UIRoot unless a usage sets this named
        /// field to false.
        /// </summary>
        public bool IsChildOfUIRoot = true;

        public FactoryPrefabAttribute(string resourcePath)
            : base()
        {
            this.ResourcePath = resourcePath;
        }

        public FactoryPrefabAttribute(string resourcePath, string name)
            : this(resourcePath)
        {
            this.Name = name;
        }

        public FactoryPrefabAttribute(string resourcePath, Vector3 position)
            : this(resourcePath)
        {
            this.Position = position;
        }
    }

    public abstract class FactoryPrefab<T> : MonoBehaviour where T : FactoryPrefab<T>
    {
        protected FactoryPrefab()
        {
        }

        /// <summary>
        /// Each call asks ObjectPool.Spawn for an object and caches nothing here. It returns null
        /// when T has no attribute. When a step throws, the error is logged and the result is
        /// whatever instance was fetched before the throw, so a failure inside InitObject still
        /// returns the component.
        /// </summary>
        public static T GetInstance()
        {
            GameObject go = null;
            T instance = null;

            bool isDefine = Attribute.IsDefined(typeof(T), typeof(FactoryPrefabAttribute));

            if (isDefine)
            {
                FactoryPrefabAttribute attr = (FactoryPrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(FactoryPrefabAttribute));

                try
                {
                    go = ObjectPool.Spawn(attr.ResourcePath);
                    instance = go.GetComponent<T>();
                    go.name = attr.Name ?? typeof(T).Name;

                    if (attr.IsChildOfUIRoot)
                    {
                        go.transform.parent = UIRoot.Instance.transform;
                    }

                    go.transform.localScale = attr.Position;

                    instance.InitObject();
                }
                catch (Exception ex)
                {
                    Debug.LogError("Could not instantiate FactoryPrefabAttribute even though prefab attribute was set: " + ex.Message + "\n" + ex.StackTrace);
                }
            }

            return instance;
        }

        public virtual void InitObject() { }
    }
}
