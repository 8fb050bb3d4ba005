// Stand-in for the Unity engine (UnityEngine.Debug): log lines go to the console; drawing calls draw nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Assert, value 1, which this enum lacks.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        // every line logged, for a listener such as a test
        public static event Action<string, LogType> logged;

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            var writer = type == LogType.Log ? Console.Out : Console.Error;
            writer.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            logged?.Invoke(text, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        /// <summary>
        /// Does nothing here; in Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void DebugBreak() { }
    }
}
