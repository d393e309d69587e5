// Stand-in for UnityEngine.Time (not Unity's code): every clock advances by frames of 1/30 s,
// never by the wall clock, so a run repeats.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        internal static bool inFixedStep;

        /// <summary>
        /// Stays the frame's time even inside a fixed step, unlike Unity, which returns fixedTime
        /// when time is read in FixedUpdate.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : unscaledDeltaTime * scale;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Max(0f, value); }
        }

        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime;
            unscaledTime += Engine.FrameTime;
            time += Engine.FrameTime * scale;
            frameCount++;
        }

        internal static void Reset()
        {
            scale = 1f;
            time = unscaledTime = fixedTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
