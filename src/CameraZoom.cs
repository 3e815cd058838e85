/*
 * Drives an orthographic camera from touch and keyboard input. Pinch events from FingerGestures
 * zoom it by changing the Camera's orthographic size, and drags right of the left fifth of the
 * screen yaw it about the world up axis. Awake seeds the yaw and pitch from the transform's
 * current angles and publishes the component through the static Instance, and Start then sets
 * distance just above minDistance. Zoom runs through an iTween value tween whose update callback
 * steps distance and applies the matching size change, while Update calls the one-argument Move
 * for each held arrow key.
 */
using System;
using UnityEngine;

public class CameraZoom : MonoBehaviour {
    
    
    public static CameraZoom Instance;
    public Transform target;
    
    private float x;
    private float y;
    
    public float zoomSpeed = 0.1f;
    public float distance = 10.0f;
    public float minDistance = 1.0f;
    public float maxDistance = 16.0f;
    
    public float height = 2.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;
    
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    
    void Awake() {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        
        if (gameObject.GetComponent<Rigidbody>()) {
            gameObject.GetComponent<Rigidbody>().freezeRotation = true;
        }
        
        Instance = this;
    }

    void Start() {
        distance = minDistance + 0.5f;
        // With the defaults, distance becomes 1.5, so the size drops by (1.5 - 1.0) * 0.1 = 0.05
        // at startup.
        transform.GetComponent<Camera> ().orthographicSize -= (distance - minDistance) * 0.1f;
    }

    public void OnEnable() {
        FingerGestures.OnPinchMove += OnPinchMove;
    }

    public void OnDisable() {
        FingerGestures.OnPinchMove -= OnPinchMove;
    }
    
    void OnDrag(Vector2 fingerPos, Vector2 delta) {
        // On a 1080-pixel-wide screen only drags whose finger x is above 216 rotate the camera.
        if (fingerPos.x > Screen.width / 5f) {
            Rotate(delta);
        }
    }

    public void OnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
        ZoomCamera (delta, 0.15f);
    }

    public void Rotate(Vector2 delta) {
        // The 0.02 factor scales pixel deltas to degrees, so a 10-pixel horizontal drag adds 10 *
        // 250 * 0.02 = 50 degrees of yaw.
        x += delta.x * xSpeed * 0.02f;
        y -= delta.y * ySpeed * 0.02f;
        
        // Only the yaw x reaches the rotation below, while pitch y is accumulated and kept between
        // yMinLimit and yMaxLimit.
        y = ClampAngle(y, yMinLimit, yMaxLimit);
        
        Quaternion rotation = Quaternion.Euler(0f, x, 0f);
        transform.rotation = rotation; 
    }

    public void ZoomCamera (float delta, float time) {
        // The tween's from and to values are not read; the callback steps the zoom repeatedly
        // while the tween runs for the given time.
        iTween.ValueTo (gameObject, iTween.Hash(
        	"from",4,
        	"to",1,
        	"time", time,
        	"onUpdate",(Action)(()=>
               {
            	   // With zoomSpeed 0.1, a 0.02 s frame and delta 20, the step is 0.1 * 0.02 * 20
            	   // * 0.75 = 0.03, so distance 1.5 becomes 1.47 and the size shrinks by 0.003.
            	   float layerOut = distance - (zoomSpeed * Time.deltaTime * delta * 0.75f);
            
            		// A step that would leave the range is dropped whole, so distance stops short
            		// of the limit instead of being clamped to it.
            		if (layerOut >= minDistance && layerOut <= maxDistance)
            		{             
                   		transform.GetComponent<Camera>().orthographicSize -= (distance - layerOut) * 0.1f;
                   		distance = layerOut;
	                }
               })
              )
         );
    }

    private float ClampAngle(float angle, float min, float max) {
        // Wraps once by 360 before clamping, so -400 becomes -40 and then clamps to the -20
        // default minimum.
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

    public void Move(int direct){
    }
    public void Move(int direct, int speed){
        switch (direct)
        {
            case 1:
                // Each case moves target along the main camera's right or up axis by speed units
                // per second and then reapplies the current yaw.
                target.position -= Camera.main.transform.right*speed*Time.deltaTime;
                Rotate(Vector2.zero);
                break;
            case 2:
                target.position += Camera.main.transform.right*speed*Time.deltaTime;
                Rotate(Vector2.zero);
                break;
            case 3:
                target.position -= Camera.main.transform.up*speed*Time.deltaTime;
                Rotate(Vector2.zero);
                break;
            case 4:
                target.position += Camera.main.transform.up*speed*Time.deltaTime;
                Rotate(Vector2.zero);
                break;
        }
    }

    void Update()
    {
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
