// Stand-in for UnityEngine.Time: the loop's simulated clock (advanced only by Engine.Step; no wall clock).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.s_Time;
        public static float realtimeSinceStartup => (float)Engine.s_Time;
    }
}
