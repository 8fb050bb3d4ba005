// Stand-in for the Unity engine (UnityEngine.Rigidbody): keeps its settings; no force or gravity moves it.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        [field: SerializeField] public bool isKinematic { get; set; }
        [field: SerializeField] public bool useGravity { get; set; } = true;
    }
}
