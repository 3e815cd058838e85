/*
 * Registers itself as the static Instance in Awake; its two camera setters take a horse count and
 * change nothing.
 */
using UnityEngine;

public class GachaCamera : MonoBehaviour
{
    public static GachaCamera Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SetCamera(int horseCount)
    {
    }

    public void SetCameraResult(int horseCount)
    {
    }

}
