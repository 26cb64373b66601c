// Stand-in for Unity's engine, not Unity: Time, the simulated clock that Engine.Step advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static bool s_InFixed;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time => s_Time;

        /// <summary>Scaled length of this frame (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime => s_InFixed ? s_FixedDeltaTime : s_DeltaTime;

        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        public static float unscaledTime => s_UnscaledTime;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value;
        }

        /// <summary>Frames run by Engine.Step so far.</summary>
        public static int frameCount => Engine.s_FrameCount;

        internal static void Advance(float dt)
        {
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            // Scaled with no cap, unlike Unity, which limits deltaTime to maximumDeltaTime.
            s_DeltaTime = dt * s_TimeScale;
            // Only frames advance time, so FixedUpdate reads the frame's time, unlike Unity, which
            // gives fixedTime there.
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_UnscaledTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_InFixed = false;
        }
    }
}
