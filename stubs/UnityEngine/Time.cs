// Stand-in for the Unity engine (UnityEngine.Time): game time advanced by the PlayerLoop a frame at a time.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta;

        public static float timeScale { get; set; } = 1f;
        public static float time { get { return s_Time; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// No smoothing: this is the last frame's deltaTime, where Unity averages over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float frame)
        {
            s_UnscaledDelta = frame;
            s_Delta = frame * timeScale;
            s_Unscaled += frame;
            s_Time += s_Delta;
        }
        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = 0f;
            timeScale = 1f;
        }
    }
}
