// Replaces NGUI: UICamera, the touch input. Tap(go) is a touch on go: OnPress(true), OnPress(false) and OnClick messages.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public Camera pressedCam;
        public int clickCount;
    }

    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static RaycastHit lastHit;
    public static Camera currentCamera;
    public static UICamera current;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    // A whole tap on go, as a finger pressing and lifting on it; the handlers see currentTouch set.
    public static void Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        current = FindObjectOfType<UICamera>();
        currentCamera = current != null ? current.cachedCamera : null;
        currentTouchID = 0;
        currentTouch = new MouseOrTouch { current = go, pressed = go, pressedCam = currentCamera, clickCount = 1 };
        lastHit = new RaycastHit();
        hoveredObject = go;
        selectedObject = go;
        if (go != null) go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
        currentTouchID = -100;
        current = null;
    }
}
