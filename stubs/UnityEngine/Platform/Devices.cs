// Stand-in for the Unity engine (UnityEngine.Microphone, Handheld, FullScreenMovieControlMode): this machine has
// no microphone and no movie player, so no device is listed and no movie plays.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Hidden = 3 }

    public static class Microphone
    {
        public static string[] devices { get { return new string[0]; } }
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = maxFreq = 0; }
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            Debug.LogError("Microphone " + deviceName + " is not available");
            return null;
        }
        public static int GetPosition(string deviceName) { return 0; }
        public static void End(string deviceName) { }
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
