/*
 * Pans the camera sideways while a finger drags. OnEnable and OnDisable attach and detach OnDrag
 * on FingerGestures.OnDragMove, and Move turns each drag delta into a clamped change of position.
 */
using UnityEngine;

public class OfficeCameraControl : MonoBehaviour
{
    //カメラの移動速度.
    private float moveSpeed;

    //カメラの初期移動速度
    [SerializeField]
    private float defaultMoveSpeed = 0.004f;

    public void OnEnable()
    {
        FingerGestures.OnDragMove += OnDrag;
    }

    public void OnDisable()
    {
        FingerGestures.OnDragMove -= OnDrag;
    }

    public void OnDrag(Vector2 fingerPos, Vector2 delta)
    {
        Move(delta);
    }

    public void Move(Vector2 delta)
    {
        moveSpeed = defaultMoveSpeed;

        // Speed is capped at 0.2, so a large serialized value cannot make the pan jump.
        if (moveSpeed > 0.2f)
        {
            moveSpeed = 0.2f;
        }

        // Negated so the view follows the finger: a drag delta x of 50 at speed 0.004 moves the
        // camera by -0.2.
        float x = -delta.x * moveSpeed;
        float y = 0;

        // x is kept between 0 and 0.82 and z between 1 and 1.7; y never changes.
        Vector3 pos = gameObject.transform.position + new Vector3(x, y, 0);
        //カメラが横方向にはみ出しそうになった時の処理.
        if (pos.x > 0.82f)
        {
            pos.x = 0.82f;
        }
        else if (pos.x < 0)
        {
            pos.x = 0;
        }
        if (pos.z < 1f)
            pos.z = 1f;
        if (pos.z > 1.7f)
            pos.z = 1.7f;
        gameObject.transform.position = pos;
    }
}
