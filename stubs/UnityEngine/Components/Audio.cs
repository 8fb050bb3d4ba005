// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioListener): the source keeps its clip and
// settings, and what it plays until it stops (its name shows what and how loud); nothing sounds.
namespace UnityEngine
{
    public enum AudioRolloffMode { Linear = 1 }

    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public float minDistance { get; set; } = 1f;
        [field: SerializeField] public float maxDistance { get; set; } = 500f;
        [field: SerializeField] public AudioRolloffMode rolloffMode { get; set; }

        AudioClip m_Playing;
        float m_Scale = 1f;

        public bool isPlaying { get { return m_Playing != null; } }

        public void Play() { m_Playing = clip; m_Scale = 1f; }
        public void Stop() { m_Playing = null; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { m_Playing = clip; m_Scale = volumeScale; }

        public override string ToString()
        {
            return base.ToString() + (isPlaying ? " playing " + m_Playing.name + " at volume " + volume * m_Scale : " stopped");
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
