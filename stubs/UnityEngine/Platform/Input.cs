// Stand-in for the Unity engine (UnityEngine.Input, KeyCode, TouchPhase, Touch): there is no device here; the
// state is what a host sets (nothing pressed by default), and a press or release is seen in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> s_ChangeFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == s_Held.Contains(key)) return;
            if (pressed) s_Held.Add(key); else s_Held.Remove(key);
            s_ChangeFrame[key] = Time.frameCount + 1;
        }
        static bool Changed(KeyCode key, bool pressed)
        {
            int frame;
            return s_Held.Contains(key) == pressed && s_ChangeFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }
        public static bool GetKeyUp(KeyCode key) { return Changed(key, false); }

        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
        public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return Changed(KeyCode.Mouse0 + button, true); }
        public static bool GetMouseButtonUp(int button) { return Changed(KeyCode.Mouse0 + button, false); }

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }
}
