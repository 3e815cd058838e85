/*
 * Wraps a string-keyed dictionary of objects and hands values back typed, using an as-cast that
 * yields null for a missing key or for a value not of the requested type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GenericDictionary  {
    Dictionary<string, object> _dict = new Dictionary<string, object>();
    public GenericDictionary()
    {
    }

    public void AddOrSet<T>(string key, T value) where T : class
    {
        // Adds a new key or overwrites an existing one, so repeated keys never throw.
        if(!ContainsKey(key))
        {
            _dict.Add(key, value);
        }
        else
        {
            _dict[key] = value;
        }
    }

    public T Get<T>(string key) where T : class
    {
        if (ContainsKey(key))
        {
            return _dict[key] as T;
        }
        return null;
    }

    public bool ContainsKey(string key)
    {
        return _dict.ContainsKey(key);
    }

    public bool Remove(string key)
    {
        return _dict.Remove(key);
    }

    public void ForEach<T>(Action<T> action) where T : class
    {
        // Loops over a copy of the keys, so the action may add or remove entries without breaking
        // enumeration; values not of type T reach the action as null.
        List<string> keyList = new List<string>(_dict.Keys);
        foreach (string key in keyList)
        {
            action.Invoke(Get<T>(key));
        }
    }

    /// <summary>
    /// Convert Dictionary value to the list
    /// </summary>
    public List<T> GetListValue<T>() where T : class
    {
        // Holds one entry per key, with null wherever the stored value is not a T.
        List<T> result = new List<T>();
        List<string> keyList = new List<string>(_dict.Keys);
        foreach (string key in keyList)
        {
            result.Add(Get<T>(key));
        }
        return result;
    }

    /// <summary>
    /// Convert Dictionary key to the list
    /// </summary>
    public List<string> GetListKey()
    {
        List<string> result = new List<string>();
        List<string> keyList = new List<string>(_dict.Keys);
        foreach (string key in keyList)
        {
            result.Add(key);
        }
        return result;
    }
}
