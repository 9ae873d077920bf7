// Stand-in for the engine's Time. Here: every frame lasts 1/60 s of real time; deltaTime and time are
// scaled by timeScale; the Host advances it at the start of each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static double timeDouble;

        public static float timeScale { get; set; } = 1f;

        public static float time => (float)timeDouble;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float fixedDeltaTime => FrameSeconds * timeScale;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            timeDouble += (double)FrameSeconds * timeScale;
        }

        internal static void Clear()
        {
            timeDouble = 0;
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
