// Stand-in for the Unity engine: Time, on a fixed frame clock (1/60 s a frame) so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Unlike Unity, where this reads the real clock, this stub returns the frame clock's
        /// unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = 1f / Engine.FRAMES_PER_SECOND;
            unscaledTime = frameCount / (float)Engine.FRAMES_PER_SECOND;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }
    }
}
