// Stand-in for Unity's UnityEngine.Time: frame times set by FrameLoop.Tick (simulated, not wall clock).
namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime;
        internal static double sUnscaledTime;
        internal static double sRealtime;
        internal static double sFixedTime;
        internal static float sDeltaTime;
        internal static float sUnscaledDeltaTime;
        internal static bool sInFixedUpdate;
        internal static int sFrameCount;
        private static float sTimeScale = 1f;
        private static float sFixedDeltaTime = 0.02f;

        /// <summary>
        /// Has no Unity counterpart: it puts the clock back to its start state, with timeScale 1
        /// and fixedDeltaTime 0.02 as at launch.
        /// </summary>
        internal static void ResetAll()
        {
            sTime = 0;
            sUnscaledTime = 0;
            sRealtime = 0;
            sFixedTime = 0;
            sDeltaTime = 0f;
            sUnscaledDeltaTime = 0f;
            sInFixedUpdate = false;
            sFrameCount = 0;
            sTimeScale = 1f;
            sFixedDeltaTime = 0.02f;
        }

        public static float deltaTime
        {
            get { return sInFixedUpdate ? sFixedDeltaTime : sDeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return sUnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)sRealtime; }
        }

        public static int frameCount
        {
            get { return sFrameCount; }
        }

        public static float timeScale
        {
            get { return sTimeScale; }
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. The value cannot be less than 0.");
                    return;
                }
                sTimeScale = value;
            }
        }

        public static float fixedDeltaTime
        {
            get { return sFixedDeltaTime; }
            set { sFixedDeltaTime = value; }
        }
    }
}
