// Stand-in for the Unity engine (UnityEngine.GUI, GUILayout, GUISkin, GUIStyle, Event, Gizmos, Font):
// the immediate-mode GUI keeps its state and draws nothing; no OnGUI event reaches a button.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { ScaleAndCrop = 1 }
    public enum FontStyle { Normal = 0 }
    public enum EventType { MouseUp = 1, Layout = 8 }

    public sealed class Font : Object
    {
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        // the style of that name; a new blank one the first time it is asked for
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!m_Styles.TryGetValue(styleName, out style)) m_Styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    public sealed class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return false; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
