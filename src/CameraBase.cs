/*
 * Exposes two inspector-assigned GameObject arrays, camera points and corner points, through
 * read-only properties.
 */
using UnityEngine;

/// <summary>
/// Camera base.
/// </summary>
public class CameraBase : MonoBehaviour
{
    [SerializeField]
    GameObject[] cameraPoints;

    [SerializeField]
    GameObject[] cornerPoints;

    public GameObject[] CameraPoints
    {
        get
        {
            return cameraPoints;
        }
    }

    public GameObject[] CornerPoints
    {
        get
        {
            return cornerPoints;
        }
    }
}
