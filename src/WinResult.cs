/*
 * Each frame, moves the object along z by velocity per second, but only while the next position
 * stays below zero.
 */
using UnityEngine;

public class WinResult : MonoBehaviour
{
    public float velocity = 1f;

    public float rotateSpeed = 0.5f;

    private void Update()
    {
        if (base.transform.position.z + Time.deltaTime * this.velocity < 0f)
        {
            base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z + Time.deltaTime * this.velocity);
        }
    }
}
