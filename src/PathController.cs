/*
 * Holds a path as an array of nodes and provides helpers for building node arrays; point lookup
 * goes through the shared MotionPath unless a subclass overrides it.
 */
using UnityEngine;

public class PathController
{
    protected float pathLength;
    protected Vector3[] paths;

    public Vector3 this[int index]
    {
        get { return paths[index]; } 
    }
    public int NodeCount
    {
        get { return paths.Length; }
    } 

    void Awake()
    {
    }

	void Start ()
    {
	
	}
	
    // Init by tween
    public void InitByName(string pathName)
    {
        this.paths = iTweenPath.GetPath(pathName);
    }

    // Get point on path
    public virtual Vector3 GetPointOnPath(float percent)
    {
        return MotionPath.Instance.PointOnNormalizedPath(percent);
    }

    public Vector3 Direction
    {
        get
        {
            // Start direction, taken from two points 0.001 apart at the beginning of the path and
            // normalized.
            return (GetPointOnPath(0.001f) - GetPointOnPath(0f)).normalized;
        }
    }

    protected Vector3[] GenPath(Vector3[] paths, int distance)
    {
        // Builds distance/100 + 1 nodes by repeating the input backwards from its end, so the
        // result ends on the input's last node; A,B,C with distance 400 gives B,C,A,B,C. The input
        // array is reversed in place.
        int numSegments = distance / 100 + 1;
        Vector3[] result = new Vector3[numSegments];

        System.Array.Reverse(paths);
        for (int i = 0; i < numSegments; i++)
        {
            result[i] = paths[i % paths.Length];
        }
        System.Array.Reverse(result);

        return result;
    }

    protected Vector3[] CombinePath(Vector3[] paths, Vector3[] path1, int fromIdx)
    {
        // The result is path1 followed by paths from fromIdx onward; 10 nodes, fromIdx 3 and a
        // 4-node path1 give 11 nodes.
        Vector3[] result = new Vector3[paths.Length - fromIdx + path1.Length];

        System.Array.Copy(path1, 0, result, 0, path1.Length);
        System.Array.Copy(paths, fromIdx, result, path1.Length, paths.Length - fromIdx);

        return result;
    }
}
