// Stand-in for the Unity engine (UnityEngine.QualitySettings): keeps the quality level and
// anti-aliasing it is given; nothing is rendered.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int s_Level;
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { s_Level = index; }
    }
}
