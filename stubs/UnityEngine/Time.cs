// Stand-in for UnityEngine.Time, advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static double now, unscaledNow;
        static float delta;
        internal static float fixedTime, unscaledDeltaTime;
        internal static bool inFixed;

        // Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
        public static float time => inFixed ? fixedTime : (float)now;
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        // Real seconds since start, never behind the game's unscaled time (so unpaced runs move it too).
        public static float realtimeSinceStartup => (float)System.Math.Max(Engine.clock.Elapsed.TotalSeconds, unscaledNow);

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledNow += dt;
            delta = dt * timeScale; now += delta;
        }
        internal static void Reset()
        {
            now = unscaledNow = 0; delta = fixedTime = unscaledDeltaTime = 0; inFixed = false;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
