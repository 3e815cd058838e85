// Stand-in for the Unity engine: immediate-mode GUI and Gizmos (draw nothing; buttons never pressed)
namespace UnityEngine
{
    /// <summary>
    /// Properties keep whatever is assigned, Begin and End layout calls need no matching pair here
    /// (Unity reports mismatches), and GUITexture only holds a colour, texture and inset.
    /// </summary>
    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only fontSize, unlike Unity, which copies every style setting.
        /// </summary>
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        /// <summary>
        /// Returns the given text unchanged, unlike Unity, which returns what the user typed.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, Texture image) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine
{
    public sealed class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
    }
}
