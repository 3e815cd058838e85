// Stand-in for the Unity engine: Input (no touches; a key only as Engine.PressKey presses it, a shake only as Engine.Shake shakes), Screen (fixed portrait 750x1334)
namespace UnityEngine
{
    /// <summary>
    /// KeyCode holds only a few keys, at Unity's values. There is never a touch, mouse movement or
    /// click, and the device always reads as portrait.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return true; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        // Engine.Shake: 2.5 g to the left and to the right on alternate frames
        public static Vector3 acceleration { get { return Time.frameCount < s_ShakeUntil ? new Vector3(Time.frameCount % 2 == 0 ? 2.5f : -2.5f, 0f, 0f) : Vector3.zero; } }
        internal static int s_ShakeUntil = -1;
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
        public static bool GetKey(KeyCode key) { return Pressed(key); }
        public static bool GetKeyDown(KeyCode key) { return Pressed(key); }
        public static bool GetKeyUp(KeyCode key) { return Pressed(key); }
        // Engine.PressKey: a key that goes down and up within the next frame
        internal static KeyCode s_Key;
        internal static int s_KeyFrame = -1;
        static bool Pressed(KeyCode key) { return key == s_Key && Time.frameCount == s_KeyFrame; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public static class Screen
    {
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
        public static float dpi { get { return 326f; } }
        /// <summary>
        /// Setting this only stores the value: width and height stay fixed, unlike on a device,
        /// where Unity swaps them when the screen rotates.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }
}
