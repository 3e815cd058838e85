using UnityEngine;

/// <summary>
/// The race course spline: points along it are looked up by a normalized 0 to 1 value, on the
/// same curve that iTween draws through the path nodes.
/// </summary>
public class MotionPath : MonoBehaviour
{
    private static MotionPath instance;
    private Vector3[] points;
    public float length;

    public static MotionPath Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("MotionPath").AddComponent<MotionPath>();
            }
            return instance;
        }
    }

    public void SetPath(Vector3[] path)
    {
        points = path;
        length = iTween.PathLength(path);
    }

    public Vector3 PointOnNormalizedPath(float uv)
    {
        return iTween.PointOnPath(points, uv);
    }

    public Vector3 NormalOnNormalizedPath(float uv)
    {
        return (PointOnNormalizedPath(uv + 0.001f) - PointOnNormalizedPath(uv)).normalized;
    }
}
