/*
 * Builds the path that follows the finish. It loads a named iTween path, using the selection
 * path's winnerPath when one is set, and puts the main path's last node in front so it continues
 * from there; points are sampled over these nodes with iTween.
 */
using UnityEngine;

public class PathExtra: PathController
{
    public PathExtra(PathController pathMain)
    {
        string pathName;
        pathName = "WinnePath" + (int)DataManager.groundType;

        if (PathManager.Instance.SelectionPath != null && PathManager.Instance.SelectionPath.winnerPath != null)
            pathName = PathManager.Instance.SelectionPath.winnerPath.pathName;

        Vector3[] path = iTweenPath.GetPath(pathName);
        int length = path.Length;
        paths = new Vector3[length + 1];
        paths[0] = pathMain[pathMain.NodeCount - 1];
        System.Array.Copy(path, 0, paths, 1, length);
    }

    public override Vector3 GetPointOnPath(float percent)
    {
        return iTween.PointOnPath(paths, percent);
    }
}
