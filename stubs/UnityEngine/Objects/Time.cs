// Stand-in for the Unity engine (UnityEngine): Time, advanced by EngineLoop one fixed step per frame.
namespace UnityEngine
{
    public static class Time
    {
        static double scaled, unscaled;

        public static float timeScale { get; set; } = 1f;
        public static float time => (float)scaled;
        /// <summary>
        /// Here each frame's delta is always EngineLoop's fixed step times timeScale, not the
        /// measured frame time Unity gives.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameStep * timeScale;
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime => EngineLoop.FrameStep;
        public static float fixedTime => (float)scaled;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            scaled += (double)EngineLoop.FrameStep * timeScale;
            unscaled += EngineLoop.FrameStep;
            frameCount++;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
