// Stand-in for the Unity engine (UnityEngine.WrapMode): how an animation behaves past its end.
namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }
}
