// Stand-in for the Unity engine: Time, advanced by EngineLoop in simulated steps.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static double s_Realtime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FixedTime = 0;
            s_Realtime = 0;
            s_DeltaTime = 0;
            s_UnscaledDeltaTime = 0;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }

        public static double timeAsDouble
        {
            get { return s_InFixedStep ? s_FixedTime : s_Time; }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float fixedTime
        {
            get { return (float)s_FixedTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        // Simulated like the rest: the sum of the unscaled frame steps.
        public static float realtimeSinceStartup
        {
            get { return (float)s_Realtime; }
        }

        public static double realtimeSinceStartupAsDouble
        {
            get { return s_Realtime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                s_TimeScale = value;
            }
        }
    }
}
