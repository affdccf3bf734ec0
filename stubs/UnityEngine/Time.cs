// Stand-in for the Unity engine: UnityEngine.Time. Each frame is one fixed step of simulated time.
namespace UnityEngine
{
    /// <summary>
    /// Every frame moves time forward by a fixed 0.02 seconds times timeScale, where Unity's
    /// deltaTime follows real frame time.
    /// </summary>
    public static class Time
    {
        const float Step = 0.02f;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get { return Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = Step;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Step;
        }

        internal static void Reset()
        {
            time = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = Step;
        }
    }
}
