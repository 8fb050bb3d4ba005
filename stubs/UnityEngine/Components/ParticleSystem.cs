// Stand-in for the Unity engine (UnityEngine.ParticleSystem): keeps its settings; no particle is emitted.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [field: SerializeField] public float playbackSpeed { get; set; } = 1f;
        [field: SerializeField] public float startSize { get; set; } = 1f;
        [field: SerializeField] public float startSpeed { get; set; } = 5f;
        [field: SerializeField] public bool loop { get; set; } = true;

        public void Play() { }
    }
}
