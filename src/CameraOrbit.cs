/*
 * Lets the player orbit, zoom and pan around a target object. FingerGestures drag and pinch events
 * are subscribed in OnEnable and removed in OnDisable; they feed Rotate and ZoomCamera. Arrow keys
 * in Update, and ControlButton presses through Instance, go through Move. Move shifts the target
 * along the main camera's axes and then reapplies the rotation. Rotation is written to the target,
 * while zoom slides this transform along its forward axis and tracks the result in distance.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the last CameraOrbit that woke; ControlButton calls Move
    /// through it.
    /// </summary>
    public static CameraOrbit Instance;

    public Transform target;

    public float zoomSpeed = 0.1f;

    /// <summary>
    /// Tracked zoom distance. Start overwrites the inspector value with minDistance + 0.5.
    /// </summary>
    public float distance = 10.0f;
    public float minDistance = 1f;
    public float maxDistance = 16f;
    public float height = 2.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    /// <summary>
    /// Accumulated yaw (x) and pitch (y) in degrees, seeded in Awake and changed only by Rotate.
    /// </summary>
    float x = 0.0f;
    float y = 0.0f;

    void Awake()
    {
        // Euler y is yaw and euler x is pitch, so the axes swap when copied into x and y.
        Vector3 angles = target != null ? target.eulerAngles : transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        if (gameObject.GetComponent<Rigidbody>())
        {
            gameObject.GetComponent<Rigidbody>().freezeRotation = true;
        }
        Instance = this;
    }

    void Start()
    {
        // With minDistance 1, distance becomes 1.5 and the camera steps 0.5 units forward.
        distance = minDistance + .5f;
        transform.position += transform.forward * (distance - minDistance);
    }

    public void OnEnable()
    {
        FingerGestures.OnDragMove += OnDrag;
        FingerGestures.OnPinchMove += OnPinchMove;
    }

    public void OnDisable() 
    {
        FingerGestures.OnDragMove -= OnDrag;
        FingerGestures.OnPinchMove -= OnPinchMove;
    }

    void OnDrag(Vector2 fingerPos, Vector2 delta)
    {
        if (target == null)
            return;
        // Drags that start in the leftmost fifth of the screen are ignored; on a 1080-pixel-wide
        // screen only x > 216 rotates.
        if (fingerPos.x > Screen.width / 5f)
        {
            Rotate(delta);
        }
    }

    public void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        ZoomCamera(delta, 0.15f);
    }

    public void Rotate(Vector2 delta)
    {
        if (target)
        {
            // For example, delta.x 10 with xSpeed 250 lowers yaw by 50 degrees. Dragging right
            // turns the other way from dragging up.
            x -= delta.x * xSpeed * 0.02f;
            y += delta.y * ySpeed * 0.02f;

            // Only pitch is clamped (to -20..80 by default); yaw grows without bound.
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            Vector3 position = rotation * new Vector3(0.0f, height, -distance) + target.position;

            // Only the target turns here; this transform's position and rotation are left
            // unchanged.
            target.rotation = rotation;
        }
    }

    public void ZoomCamera(float delta, float time)
    {
        // The tweened 4-to-1 value itself is never read. The callback runs on each tween update
        // and applies one frame-scaled step, so the total zoom depends on how many frames fall
        // within time.
        iTween.ValueTo(gameObject, iTween.Hash("from", 4, "to", 1, "time", time, "onUpdate", (System.Action)(() =>
         {
             // For example, distance 1.5, zoomSpeed 0.1, deltaTime 0.02 and delta 50 give a step
             // of 0.075, so dis is 1.425. A positive pinch delta moves closer, and a step leaving
             // [min,max] is skipped, not clamped.
             float dis = distance - (zoomSpeed) * Time.deltaTime * delta * .75f;
             //check the limit of distance
             if (dis >= minDistance && dis <= maxDistance)
             {
                 //adjust camera distance to target object
                 transform.position += transform.forward * (distance - dis);
                 // Assigned after the move, because the move needs the old distance.
                 distance = dis;
             }
         })));
    }

    /// <summary>
    /// Wraps by 360 at most once before clamping: 370 becomes 10 and stays 10, while -400 becomes
    /// -40 and clamps to -20.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Only this overload checks for a missing target; it moves at speed 1.
    /// </summary>
    public void Move(int direct)
    {
        if (target == null)
            return;
        Move(direct, 1);
    }

    /// <summary>
    /// direct 1 to 4 move left, right, down and up along the main camera's axes; any other value
    /// does nothing. Rotate(Vector2.zero) reapplies the current angles unchanged.
    /// </summary>
    public void Move(int direct, int speed)
    {
        switch (direct)
        {
            case 1:
                // At speed 10 and 60 fps, each call moves the target about 0.17 units.
                target.position -= Camera.main.transform.right * speed * Time.deltaTime;
                Rotate(Vector2.zero);
                break;
            case 2:
                target.position += Camera.main.transform.right * speed * Time.deltaTime;
                Rotate(Vector2.zero);
                break;
            case 3:
                target.position -= Camera.main.transform.up * speed* Time.deltaTime;
                Rotate(Vector2.zero);
                break;
            case 4:
                target.position += Camera.main.transform.up * speed * Time.deltaTime;
                Rotate(Vector2.zero);
                break;
        }
    }

    void Update()
    {
        // Each key is tested on its own, so holding two arrows moves on both axes in the same
        // frame.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Move(1);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Move(2);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Move(3);
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Move(4);
        }
    }
}
