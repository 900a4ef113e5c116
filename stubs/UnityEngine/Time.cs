// Stand-in for Unity's Time (UnityEngine); plain C#, no engine. Each Engine.Frame is one fixed step of
// 0.02 s, scaled by timeScale; time, the game time, moves on by deltaTime at the start of each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        private static double unscaled;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }

        internal static float fixedDeltaTime { get { return 0.02f; } }

        internal static float time { get { return (float)now; } }

        // Real time here is the frames' own clock: 0.02 s a frame whatever the time scale, so runs repeat.
        public static float realtimeSinceStartup { get { return (float)unscaled; } }

        internal static void Advance()
        {
            now += 0.02 * timeScale;
            unscaled += 0.02;
        }

        internal static void Reset()
        {
            now = 0.0;
            unscaled = 0.0;
            timeScale = 1f;
        }
    }
}
