// Stand-in for the Unity engine (UnityEngine.Space): the frame a transform operation works in.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
}
