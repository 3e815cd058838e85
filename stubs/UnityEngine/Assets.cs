// Stand-in for the Unity engine: Resources, AsyncOperation, TextAsset, asset bundles
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            m_Done = true;
            m_Progress = 1f;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Holds no assets here. Contains is always false and LoadAssetAsync gives a finished
        /// request with no asset, unlike Unity.
        /// </summary>
        public bool Contains(string name) { return false; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.Complete();
            return r;
        }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
        internal static readonly Dictionary<string, Type[]> s_Prefabs = new Dictionary<string, Type[]>();
        internal static readonly Dictionary<string, Type> s_Assets = new Dictionary<string, Type>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FindFile(string path)
        {
            foreach (string ext in s_TextExtensions)
            {
                string f = Path.Combine(Folder, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            foreach (KeyValuePair<string, Type> asset in s_Assets)
            {
                if (systemTypeInstance == typeof(Object) && path.StartsWith(asset.Key)) systemTypeInstance = asset.Value;
            }
            if (file != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            // A missing path gives a blank placeholder instead of null as in Unity. For a
            // GameObject, the components registered under a matching path prefix are added.
            Object blank = Blank(systemTypeInstance, name);
            foreach (KeyValuePair<string, Type[]> prefab in s_Prefabs)
            {
                if (blank is GameObject go && path.StartsWith(prefab.Key))
                {
                    Array.ForEach(prefab.Value, t => go.AddComponent(t));
                }
            }
            return blank;
        }

        internal static Object Blank(Type type, string name)
        {
            Object o;
            if (type == typeof(Object) || type == typeof(GameObject)) return Placeholders.MakePrefab(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!Engine.CanCreate(type)) return null;
                return Placeholders.MakePrefab(name).GetComponent(type);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(2, 2);
            else if (type == typeof(TextAsset)) return null;
            else if (type.IsAbstract) return null;
            else
            {
                try
                {
                    o = (Object)Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            o.name = name;
            return o;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// Loads at once and returns a finished request, while Unity loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.m_Asset = Load(path, type);
            r.Complete();
            return r;
        }

        /// <summary>
        /// Finished at once without freeing anything, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
