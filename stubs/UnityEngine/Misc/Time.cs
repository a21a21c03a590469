// Stand-in for the Unity engine: Time, the frame loop's clocks.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
        internal static float UnscaledTime;
        internal static float FixedTime;
        public static int frameCount { get; internal set; }
    }
}
