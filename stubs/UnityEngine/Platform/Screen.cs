// Stand-in for the Unity engine (UnityEngine.Screen, SleepTimeout): the size of the player's window, 1280x720
// unless a host sets another, and the screen's sleep setting.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
