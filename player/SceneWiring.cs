// Button targets that Unity's scene and prefab files would hold: a button field of a screen class runs a method of the
// screen (or of the class above it that owns the handler). Each Wiring.<Area>.cs adds its rows in a static Wire<Area>().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    static readonly Dictionary<Type, List<(string field, Type target, string method)>> table = new Dictionary<Type, List<(string, Type, string)>>();

    public static void Register()
    {
        table.Clear();
        menuPrefabs.Clear();
        foreach (MethodInfo m in typeof(SceneWiring).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Where(m => m.Name.StartsWith("Wire") && m.Name != "Wire"))
        {
            m.Invoke(null, null);
        }
        Engine.ComponentAdded -= Apply;
        Engine.ComponentAdded += Apply;
    }

    // Tapping owner's field (a UIButton, or a GameObject that gets one) runs target's method, target being owner itself or
    // the first component of that type above it.
    static void Wire(Type owner, string field, string method, Type target = null)
    {
        if (!table.TryGetValue(owner, out List<(string, Type, string)> rows))
        {
            table[owner] = rows = new List<(string, Type, string)>();
        }
        rows.Add((field, target, method));
    }

    static void Apply(Component c)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            if (!table.TryGetValue(t, out List<(string field, Type target, string method)> rows))
            {
                continue;
            }
            foreach ((string field, Type target, string method) row in rows)
            {
                object value = t.GetField(row.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
                GameObject go = value is Component part ? part.gameObject : value as GameObject;
                if (go == null)
                {
                    continue;
                }
                UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
                EventDelegate.Add(button.onClick, () =>
                {
                    Component receiver = row.target == null ? c : c.GetComponentInParent(row.target);
                    receiver.GetType().GetMethod(row.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                        .Invoke(receiver, null);
                });
            }
        }
    }
}
