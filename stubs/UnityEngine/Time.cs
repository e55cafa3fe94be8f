// Stand-in for UnityEngine.Time (Unity engine): frame time advanced by StandIn.Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float s_time, s_unscaledTime, s_realtime, s_delta, s_levelLoad;
        static int s_frame;
        internal static float s_unscaledDelta;

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_delta; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        /// <summary>
        /// Advances only by the delta passed to Advance, unlike Unity, which reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoad; } }
        public static int frameCount { get { return s_frame; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        // frameCount is 0 before the first step (scene Awake), 1 during the first frame.
        internal static void Advance(float delta)
        {
            s_frame++;
            s_unscaledDelta = delta;
            s_delta = delta * timeScale;
            s_time += s_delta;
            s_unscaledTime += delta;
            s_realtime += delta;
        }

        internal static void LevelLoaded() { s_levelLoad = s_time; }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_realtime = s_delta = s_levelLoad = s_unscaledDelta = 0f;
            s_frame = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
