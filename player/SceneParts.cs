// Stand-in for parts that a scene file lists in a serialized list: fills the owner's list with typed blank parts, in order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class SceneParts : MonoBehaviour
{
    /// <summary>
    /// Keyed by owner type and field name; a second Add for the same pair replaces the earlier part
    /// list.
    /// </summary>
    static readonly Dictionary<(Type, string), Type[]> table = new Dictionary<(Type, string), Type[]>();

    public static void Add(Type owner, string field, params Type[] parts)
    {
        table[(owner, field)] = parts;
    }

    /// <summary>
    /// For each registered pair, every loaded owner whose list is empty gets one part per listed
    /// type, in order: a copy of the resource named like the type, inactive, under the owner, with
    /// its new component added to the list; lists that already hold items are skipped, so no part
    /// is added twice.
    /// </summary>
    void Awake()
    {
        foreach (KeyValuePair<(Type, string), Type[]> entry in table)
        {
            FieldInfo field = entry.Key.Item1.GetField(entry.Key.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (Component owner in FindObjectsOfType(entry.Key.Item1))
            {
                IList list = (IList)field.GetValue(owner);
                if (list.Count > 0)
                {
                    continue;
                }
                foreach (Type type in entry.Value)
                {
                    GameObject part = (GameObject)Instantiate(Resources.Load(type.Name));
                    part.name = type.Name;
                    part.SetActive(false);
                    part.transform.SetParent(owner.transform, false);
                    list.Add(part.AddComponent(type));
                }
            }
        }
    }
}
