// Stand-in for the Unity engine: Time, advanced by a fixed step per frame
namespace UnityEngine
{
    /// <summary>
    /// Time moves only in Advance, by a fixed 1/30 s per frame, unlike Unity's measured frame time.
    /// So realtimeSinceStartup and smoothDeltaTime follow these steps too.
    /// </summary>
    public static class Time
    {
        public const float Step = 1f / 30f;
        static float s_TimeScale = 1f;
        static float s_LevelLoadTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            deltaTime = Step * s_TimeScale;
            unscaledTime += Step;
            time += deltaTime;
        }

        internal static void LevelLoaded() { s_LevelLoadTime = time; }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
            s_LevelLoadTime = 0f;
        }
    }
}
