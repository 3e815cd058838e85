/*
 * Turns any object into name-to-value dictionaries by reflection and logs them. ToFields and
 * ToProperties each read the instance members of the object's runtime type. PrintDebug nests their
 * results under "Fields" and, optionally, "Propertices", serializes that with MiniJSON, passes the
 * text through JsonHelper.FormatJson and writes it to the Unity log.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public static class EnsignExtensions
{
    public static Dictionary<string, object> ToFields(this object obj)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        // The object must not be null, since GetType is called on it; both public and non-public
        // instance fields are read.
        FieldInfo[] patientProfilesFields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        foreach (FieldInfo fieldInfo in patientProfilesFields)
        {
            result.Add(fieldInfo.Name, fieldInfo.GetValue(obj));
        }
        return result;
    }
    public static Dictionary<string, object> ToProperties(this object obj)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        PropertyInfo[] patientProfilesProperties = obj.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        foreach (PropertyInfo propertyInfo in patientProfilesProperties)
        {
            result.Add(propertyInfo.Name, propertyInfo.GetValue(obj, null));
        }
        return result;
    }
    public static void PrintDebug(this object obj, string title, bool printPropertices = false)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Fields", ToFields(obj));
        if (printPropertices)
            data.Add("Propertices", ToProperties(obj));
        Debug.Log(string.Format("[{0}] {1}", title, JsonHelper.FormatJson(MiniJSON.Json.Serialize(data))));
    }
}
