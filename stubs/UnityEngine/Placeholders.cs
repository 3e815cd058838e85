// Stand-in for the Unity engine: blank placeholders for what scene files and prefabs would hold
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Placeholders
    {
        const int MaxDepth = 6;
        static readonly Dictionary<(Type, string), int> s_ArraySizes = new Dictionary<(Type, string), int>();

        internal static void SetArraySize(Type owner, string field, int count) { s_ArraySizes[(owner, field)] = count; }

        static int ArraySize(Type owner, string field)
        {
            for (Type t = owner; t != null; t = t.BaseType)
            {
                int n;
                if (s_ArraySizes.TryGetValue((t, field), out n)) return n;
            }
            return 0;
        }

        static bool IsGameType(Type t)
        {
            Assembly a = t.Assembly;
            if (a == typeof(Object).Assembly) return false;
            string n = a.GetName().Name;
            return n != "NGUI" && n != "Plugins";
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            // Unlike Unity, the field's type is not checked here, so a public Dictionary or
            // interface field counts as serialized. Names containing '<' are always left out,
            // which drops auto-property backing fields that Unity serializes under [field:
            // SerializeField].
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || f.Name.IndexOf('<') >= 0) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool IsFillable(Type t) { return t == typeof(GameObject) || t == typeof(Transform) || Engine.CanCreate(t); }

        internal static void Fill(Component c)
        {
            GameObject go = c.gameObject;
            if (go.m_Depth >= MaxDepth) return;
            for (Type t = c.GetType(); t != null && IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    if (IsFillable(ft))
                    {
                        // Unity leaves an unassigned GameObject, Transform or component reference
                        // null. Here it is pointed at a matching component up the parent chain, or
                        // else at a new blank child named after the field.
                        if (!Object.Alive(value as Object)) f.SetValue(c, Owner(go, ft) ?? MakeChild(go, f.Name, ft));
                    }
                    else if (ft.IsAbstract && typeof(Component).IsAssignableFrom(ft))
                    {
                        if (!Object.Alive(value as Object)) f.SetValue(c, Linked(c, ft));
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && (IsFillable(ft.GetElementType()) || ft.GetElementType() == typeof(Texture)))
                    {
                        // A null or empty array gets as many new children as SetArraySize
                        // registered for the field. With no registration that is zero, which gives
                        // an empty array as Unity would. Unity never adds elements on its own.
                        if (value != null && ((Array)value).Length > 0) continue;
                        int n = ArraySize(c.GetType(), f.Name);
                        Array arr = Array.CreateInstance(ft.GetElementType(), n);
                        for (int i = 0; i < n; i++) arr.SetValue(MakeChild(go, f.Name, ft.GetElementType()), i);
                        f.SetValue(c, arr);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && (IsFillable(ft.GetGenericArguments()[0]) || ft.GetGenericArguments()[0] == typeof(Texture)))
                    {
                        if (value != null && ((IList)value).Count > 0) continue;
                        int n = ArraySize(c.GetType(), f.Name);
                        IList list = (IList)(value ?? Activator.CreateInstance(ft));
                        for (int i = 0; i < n; i++) list.Add(MakeChild(go, f.Name, ft.GetGenericArguments()[0]));
                        f.SetValue(c, list);
                    }
                    else if (value == null)
                    {
                        f.SetValue(c, ft == typeof(string[]) ? Array.ConvertAll(new string[ArraySize(c.GetType(), f.Name)], e => "")
                            : ft.IsArray && ft.GetElementType().IsValueType ? Array.CreateInstance(ft.GetElementType(), ArraySize(c.GetType(), f.Name)) : Blank(ft));
                        FillNested(go, f.GetValue(c));
                    }
                }
            }
        }

        // a [Serializable] class's own part fields point at blank children too, as the prefab would
        static void FillNested(GameObject go, object value)
        {
            if (value == null || value is string || value is Array || value is IList || !IsGameType(value.GetType())) return;
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!IsSerialized(f)) continue;
                if (IsFillable(f.FieldType) && !Object.Alive(f.GetValue(value) as Object)) f.SetValue(value, MakeChild(go, f.Name, f.FieldType));
                else if (f.GetValue(value) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(value, Blank(f.FieldType));
            }
        }

        // Unity never leaves a serialized string, array, list or [Serializable] class null
        static object Blank(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            // Unity also creates [Serializable] classes from any other assembly, but here classes
            // from the engine, NGUI or Plugins assemblies or the core library stay null.
            if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && IsGameType(t) && t.Assembly != typeof(object).Assembly && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
            return null;
        }

        // an abstract-typed field (a list's container) points at the part of that kind the same object already holds, as the prefab would
        static Component Linked(Component c, Type type)
        {
            for (Type t = c.GetType(); t != null && IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && f.GetValue(c) is Component part && type.IsInstanceOfType(part) && Object.Alive(part)) return part;
                }
            }
            return null;
        }

        // a game part's reference to the part that holds it (its manager above it) points there, as the prefab would
        static Component Owner(GameObject go, Type type)
        {
            if (!IsGameType(type)) return null;
            for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent)
            {
                Component c = t.m_GameObject.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        internal static object MakeChild(GameObject parent, string name, Type type)
        {
            if (type == typeof(Texture)) return new Texture { name = name };  // a prefab's list of textures (faces, backgrounds)
            GameObject child = new GameObject(name, parent.m_Asset);
            child.m_Placeholder = true;
            child.m_Depth = parent.m_Depth + 1;
            child.transform.SetParent(parent.transform, false);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return child.AddComponent(type);
        }

        // a blank prefab that Resources.Load hands out: not in the scene, answers GetComponent with new components
        internal static GameObject MakePrefab(string name)
        {
            GameObject go = new GameObject(name, true);
            go.m_Placeholder = true;
            return go;
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null) return original.Copy();
            if (go == null) go = comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(go, map, pairs);
            root.name = go.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            Transform rt = root.transform;
            Transform ot = go.transform;
            rt.localPosition = ot.localPosition;
            rt.localRotation = ot.localRotation;
            rt.localScale = ot.localScale;
            if (parent != null) rt.SetParent(parent, false);
            if (pos.HasValue)
            {
                rt.position = pos.Value;
                rt.rotation = rot.Value;
            }
            else if (worldSpace && !go.m_Asset)
            {
                rt.position = ot.position;
                rt.rotation = ot.rotation;
            }
            root.SetActive(go.m_ActiveSelf);
            return map[original];
        }

        static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(go.name);
            copy.m_ActiveSelf = false;
            copy.layer = go.layer;
            copy.tag = go.tag;
            copy.m_Placeholder = go.m_Placeholder;
            copy.m_Depth = go.m_Depth;
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (Component c in go.m_Components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                Component n;
                try
                {
                    n = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (Exception e)
                {
                    Debug.LogException(e.InnerException ?? e);
                    continue;
                }
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)n).m_Enabled = b.m_Enabled;
                Engine.Attach(copy, n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform t in go.transform.m_Children)
            {
                GameObject child = CloneTree(t.gameObject, map, pairs);
                Transform ct = child.transform;
                ct.localPosition = t.localPosition;
                ct.localRotation = t.localRotation;
                ct.localScale = t.localScale;
                ct.SetParent(copy.transform, false);
                child.m_ActiveSelf = t.gameObject.m_ActiveSelf;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !Placeholders.IsSerialized(f) && f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    // Every other instance field is copied, private fields without
                    // [SerializeField] included. Unity's Instantiate copies only serialized fields
                    // and leaves the rest at their initial values.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Unity copies serialized data by value: Object references are remapped, [Serializable] classes and lists copied
        static bool ByValue(Type t)
        {
            return t != null && t.IsClass && t.IsSerializable && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object Remap(object value, Dictionary<Object, Object> map) { return Remap(value, map, 0); }

        static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 6) return value;
            Object o = value as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : value;
            }
            Type vt = value.GetType();
            Array arr = value as Array;
            if (arr != null)
            {
                Type et = vt.GetElementType();
                if (arr.Rank != 1 || !(typeof(Object).IsAssignableFrom(et) || ByValue(et))) return value;
                Array n = (Array)arr.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                if (!(typeof(Object).IsAssignableFrom(et) || ByValue(et))) return value;
                IList n = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)value) n.Add(Remap(e, map, depth + 1));
                return n;
            }
            if (ByValue(vt))
            {
                object copy = s_MemberwiseClone.Invoke(value, null);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.FieldType.IsValueType || f.FieldType.IsGenericType) f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
