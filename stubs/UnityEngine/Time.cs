// Stand-in for UnityEngine's Time (no engine here): frame times advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float levelLoadTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        // Frame time added up without scaling (the stand-in has no wall clock, so runs repeat).
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void LevelLoaded() => levelLoadTime = time;

        internal static void Reset()
        {
            levelLoadTime = time = unscaledTime = realtimeSinceStartup = deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
