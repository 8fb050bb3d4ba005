// Stand-in for the Unity engine (UnityEngine.AnimationCurve): keys sorted by time, evaluated as cubic
// Hermite segments with the keys' tangents and clamped before the first and after the last key.
using System.Linq;

namespace UnityEngine
{
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        public int length { get { return m_Keys.Length; } }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            int last = m_Keys.Length - 1;
            if (time >= m_Keys[last].time) return m_Keys[last].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (3f * s2 - 2f * s3) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
