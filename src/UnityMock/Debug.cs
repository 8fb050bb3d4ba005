using System.Diagnostics;
using UnityEngine;
using System;

namespace UnityMock
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get
            {
                #if DEBUG
                return true;
                #else
                return false;
                #endif
            }
        }
        
        /// <summary>
        /// Draws a line in space
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD"), Conditional("DEBUG_LEVEL_LOG")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
            UnityEngine.Debug.DrawLine(start, end, color, duration);
        }

        /// <summary>
        /// Draws a line in space.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            UnityEngine.Debug.DrawLine(start, end, color);
        }

        /// <summary>
        /// Draws a line in space.
        /// Color defaults to white and duration defaults to 0.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD")]
        public static void DrawLine(Vector3 start, Vector3 end)
        {
            UnityEngine.Debug.DrawLine(start, end);
        }

        /// <summary>
        /// Draws a line starting at start going in the direction of dir.
        /// </summary>
        [Conditional("DEVELOPMENT_BUILD"), Conditional("DEBUG_LEVEL_LOG"), Conditional("UNITY_EDITOR")]
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            UnityEngine.Debug.DrawRay(start, dir, color);
        }

        /// <summary>
        /// Draws a line starting at start going in the direction of dir.
        /// Color is default to white and duration defaults to 0.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD")]
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
            UnityEngine.Debug.DrawRay(start, dir);
        }

        /// <summary>
        /// Draws a line starting at start going in the direction of dir.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD")]
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
            UnityEngine.Debug.DrawRay(start, dir, color, duration);
        }
		
		/// <summary>
        /// Pauses the editor.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEBUG_LEVEL_WARN"), Conditional("DEBUG_LEVEL_ERROR")]
        public static void Break()
        {
            UnityEngine.Debug.Break();
        }

        /// <summary>
        /// Pauses the editor - can be used to inspect the error stack.
        /// </summary>
        [Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_WARN"), Conditional("DEBUG_LEVEL_ERROR")]
        public static void DebugBreak()
        {
            UnityEngine.Debug.DebugBreak();
        }

        /// <summary>
        /// Logs message to the console.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD")]
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        /// <summary>
        /// Logs message to the console.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEVELOPMENT_BUILD")]
        public static void Log(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.Log(message, context);
        }

        /// <summary>
        /// A variant of Debug.Log that logs an error message to the console.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEBUG_LEVEL_WARN"), Conditional("DEBUG_LEVEL_ERROR"), Conditional("DEVELOPMENT_BUILD")]
        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        /// <summary>
        /// A variant of Debug.Log that logs an error message to the console.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG"), Conditional("DEBUG_LEVEL_WARN"), Conditional("DEBUG_LEVEL_ERROR"), Conditional("DEVELOPMENT_BUILD")]
        public static void LogError(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }

        /// <summary>
        /// A variant of Debug.Log that logs a warning message to the console.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD"), Conditional("DEBUG_LEVEL_WARN"), Conditional("DEBUG_LEVEL_LOG")]
        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        /// <summary>
        /// A variant of Debug.Log that logs a warning message to the console.
        /// </summary>
        [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD"), Conditional("DEBUG_LEVEL_WARN"), Conditional("DEBUG_LEVEL_LOG")]
        public static void LogWarning(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }
    }
}
