/*
 * Lazily provides one CameraRetireController: the first Instance read with none stored creates an
 * empty GameObject and attaches the component to it.
 */
using UnityEngine;

public class CameraRetireController : CameraControllerBase
{
    private static CameraRetireController instance;

    public static CameraRetireController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject camera = new GameObject();
                instance = camera.AddComponent<CameraRetireController>();
            }
            return instance;
        }
    }
}
