// Stand-in for the Unity engine (UnityEngine.Microphone, Handheld, FullScreenMovieControlMode): one plain microphone
// that records silence into its clip while it is started, its position running with the clock; no movie plays.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Hidden = 3 }

    public static class Microphone
    {
        const string Device = "Microphone";
        static AudioClip s_Clip;
        static bool s_Loop;
        static float s_Start;

        public static string[] devices { get { return new[] { Device }; } }
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 8000; maxFreq = 48000; }
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = AudioClip.Create(Device, lengthSec * frequency, 1, frequency, false);
            s_Loop = loop;
            s_Start = Time.realtimeSinceStartup;
            return s_Clip;
        }
        // the sample the recording has reached in its clip; 0 when it is not recording
        public static int GetPosition(string deviceName)
        {
            if (s_Clip == null) return 0;
            int position = (int)((Time.realtimeSinceStartup - s_Start) * s_Clip.frequency);
            return s_Loop ? position % s_Clip.samples : Mathf.Min(position, s_Clip.samples);
        }
        public static void End(string deviceName) { s_Clip = null; }
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return false;
        }
    }
}
