// Stand-in for Unity's Time (engine not available here): scaled and unscaled frame time.
namespace UnityEngine
{
    /// <summary>
    /// Time advances only in BeginFrame; realtimeSinceStartup here is unscaledTime, unlike Unity,
    /// whose value reads the real clock.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static float levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
