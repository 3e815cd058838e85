// Replaces the SmoothLookAt camera script: while enabled, turns the object towards its target after each frame's updates.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
