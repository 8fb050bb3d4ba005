// Stand-in for the Unity engine (UnityEngine.Application): this desktop player's paths and platform,
// and level loading (scenes are not written: loading one clears every object that DontDestroyOnLoad
// does not keep).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string s_DataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool quitRequested { get; private set; }

        // the project's Assets folder: UNITY_DATA_PATH, or the nearest Assets folder above the program
        public static string dataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                for (string dir = AppContext.BaseDirectory; path == null && dir != null; dir = Path.GetDirectoryName(dir.TrimEnd('/')))
                    if (Directory.Exists(Path.Combine(dir, "Assets"))) path = Path.Combine(dir, "Assets");
                return s_DataPath = path ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        // UNITY_PERSISTENT_DATA_PATH, or a folder of the user's local data
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameClient");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(index.ToString()); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            PlayerLoop.NextFrame(() => { PlayerLoop.LoadScene(); op.m_Done = true; });
            return op;
        }
    }
}
