// Stand-in for the Unity engine (UnityEngine.RectOffset): margins on the four sides of a rectangle.
namespace UnityEngine
{
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}
