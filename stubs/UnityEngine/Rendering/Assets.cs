// Stand-in for the Unity engine (UnityEngine.AudioClip, AnimationClip, RuntimeAnimatorController): asset
// objects that the loaders hand on; an audio clip holds silent samples, an animation clip only its length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }
        // copies the samples from offsetSamples on, wrapping round the end of the clip
        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = m_Data[(offsetSamples * channels + i) % m_Data.Length];
            return true;
        }
        // keeps the samples from offsetSamples on, wrapping round the end of the clip
        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) m_Data[(offsetSamples * channels + i) % m_Data.Length] = data[i];
            return true;
        }
    }

    public sealed class AnimationClip : Object
    {
        // clips carry no curves here: one lasts a second unless told otherwise
        public float length { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
