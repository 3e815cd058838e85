/*
 * Moves the CameraOrbit target in direction direct at speed 10 on NGUI press events, including
 * release, since isPressed is ignored.
 */
using UnityEngine;


public class ControlButton : MonoBehaviour {
    public int direct;
    private void OnPress(bool isPressed)
    {
        CameraOrbit.Instance.Move(direct, 10);
    }
}
