using UnityEngine;
using System.Collections;

/// <summary>
/// Moves one object along an iTween path at a fixed speed in units per second, optionally starting
/// after a delay.
/// </summary>
public class IMove : MonoBehaviour
{
    [SerializeField]
    private iTweenPath pathObject;

    [SerializeField]
    private bool repeatable;

    [SerializeField]
    private float delay;

    public float speed;

    Vector3[] paths;

    GameObject mover;
    float movingDistance;
    float distance;
    // Use this for initialization
    void Start()
    {
        paths = pathObject.nodes.ToArray();
        distance = iTween.PathLength(paths);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.isPausing)
            return;

        if (mover != null)
        {
            movingDistance += Time.deltaTime * speed;
            // Progress is distance over path length; for example at speed 5 on a 50-unit path,
            // percent reaches 1 after 10 seconds.
            float percent = movingDistance / distance;
            if (percent <= 1)
            {
                var current = iTween.PointOnPath(paths, percent);
                mover.transform.position = current;
            }
            else
            {
                // When repeatable, the mover stays set and movingDistance restarts so the path
                // repeats.
                if (!repeatable) mover = null;
                else movingDistance = 0;
            }
        }
    }

    IEnumerator _SetMover(GameObject obj)
    {
        yield return new WaitForSeconds(delay);
        mover = obj;
        movingDistance = 0;
    }

    /// <summary>
    /// The delay applies on each call; a second call before the first fires replaces the mover
    /// after both delays.
    /// </summary>
    public void SetMover(GameObject obj)
    {
        StartCoroutine(_SetMover(obj));
    }

    /// <summary>
    /// reset all action.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        mover = null;
    }


    /// <summary>
    /// return position in index waypoints
    /// </summary>
    /// <param name="idx">index of waypoints</param>
    public Vector3 GetPosition(int idx)
    {
        // Lazily loads nodes so GetPosition works before Start has run.
        if (paths == null)
            paths = pathObject.nodes.ToArray();

        if (idx >= 0 && idx < paths.Length)
            return paths[idx];

        // Out-of-range indexes return the origin rather than throwing.
        return Vector3.zero;
    }
}
