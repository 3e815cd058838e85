/*
 * Builds the main race path when constructed and hands its nodes to MotionPath, which the
 * inherited point lookup uses. The nodes come from an iTween path named by ground type and side,
 * possibly merged with or replaced by the selected PathParams path, and the last node is pushed
 * past the finish.
 */
using UnityEngine;

public class PathMain : PathController
{
    const float EXTRA_DISTANCE = 20.5f;

    /// <summary>
    /// Finish point before the extra distance is added; the goal line is placed from it.
    /// </summary>
    protected Vector3 destinationOrigin;
    float[] segments;

    public PathMain()
    {
        GenPathStartFrom((int)DataManager.groundType);
        MotionPath.Instance.SetPath(paths);
    }

    public Vector3 DestinationOrigin
    {
        get
        {
            return destinationOrigin;
        }
    }

    void GenPathStartFrom(int groundType)
    {
        PathParams param = PathManager.Instance.SelectionPath;
        string pathName = string.Format("HorsePath{0}{1}",
                                        groundType,
                                        param == null || param.sideIn ? 0 : 1);
        Vector3[] path0 = iTweenPath.GetPath(pathName);
        this.paths = new Vector3[path0.Length - 1];
        // Drops the first node of the named path; the combining branch below uses the full path
        // instead.
        System.Array.Copy(path0, 1, paths, 0, paths.Length);

        if (param != null)
        {
            var iTP = param.gameObject.GetComponent<iTweenPath>();
            if (iTP != null)
            {
                // A fromIdx of 0 or more puts the selection path's nodes before the main path from
                // that index; a negative value uses the selection path alone.
                if (param.fromIdx >= 0)
                {
                    this.paths = CombinePath(iTweenPath.GetPath(pathName), iTweenPath.GetPath(iTP.pathName), param.fromIdx);
                }
                else
                {
                    this.paths = iTweenPath.GetPath(iTP.pathName);
                }
            }
            else
            {
                this.paths = GenPath(paths, DataManager.raceDistance);
            }
        }
        else
        {
            this.paths = GenPath(paths, DataManager.raceDistance);
        }

        pathLength = iTween.PathLength(paths);

        destinationOrigin = paths[paths.Length - 1];
        Vector3 extraDist = this.paths[paths.Length - 1] - this.paths[paths.Length - 2];
        // Pushes the last node along the final segment by 20.5 race units converted to world
        // length; with raceDistance 2000 and pathLength 400, that is 4.1.
        extraDist = extraDist.normalized * (ExtraDistance / (float)DataManager.raceDistance) * pathLength;
        paths[paths.Length - 1] += extraDist;
    }

    public Vector3 GetPointOnPath(float percent, string pathName)
    {
        Vector3[] path = iTweenPath.GetPath(pathName);
        Vector3[] pathWithOrigin = new Vector3[path.Length + 1];
        pathWithOrigin[0] = paths[paths.Length - 1];
        System.Array.Copy(path, 0, pathWithOrigin, 1, path.Length);
        return iTween.PointOnPath(pathWithOrigin, percent);
    }

    public float ExtraDistance
    {
        get { return EXTRA_DISTANCE; }
    }
}
