// Stand-in for the Unity engine (UnityEngine.Light, Projector): keep their settings; nothing is lit or projected.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        [field: SerializeField] public float intensity { get; set; } = 1f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
    }

    public sealed class Projector : Behaviour
    {
    }
}
