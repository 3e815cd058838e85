/*
 * Holds inspector-assigned arrays of points, field-of-view values and times.
 */
using UnityEngine;

public class ParamsAdvance : MonoBehaviour
{

    public Transform[] points;
    public float[] fovs;
    public float[] times;
}
