// Stand-in for the Unity engine's Time: frames of 1/60 s of real time, scaled by timeScale, and
// the fixed step of 0.02 s during which deltaTime is the fixed step.
namespace UnityEngine
{
    public static class Time
    {
        const float FrameTime = 1f / 60f;
        static float frameDelta;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameTime; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = FrameTime * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = 0f;
            frameCount = 0;
            frameDelta = 0f;
            inFixedStep = false;
        }
    }
}
