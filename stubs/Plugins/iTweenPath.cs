// Replaces iTweenPath: a named list of path nodes, found by name with GetPath while its object is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        paths[pathName.ToLowerInvariant()] = this;
    }

    void OnDisable()
    {
        iTweenPath path;
        if (paths.TryGetValue(pathName.ToLowerInvariant(), out path) && path == this)
        {
            paths.Remove(pathName.ToLowerInvariant());
        }
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out path) && path != null)
        {
            return path.nodes.ToArray();
        }
        Debug.Log("No path with that name exists: " + requestedName);
        return null;
    }
}
