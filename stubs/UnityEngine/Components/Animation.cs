// Stand-in for the Unity engine (UnityEngine.Animation, AnimationState, PlayMode): the legacy player keeps
// its clips and which one plays; a clip plays for its length at its state's speed (or on, when it loops)
// and nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationState
    {
        float m_Speed = 1f, m_Stamp;
        internal AnimationClip m_Clip;
        internal float m_Time;

        public string name { get { return m_Clip.name; } }
        public float speed { get { return m_Speed; } set { Advance(); m_Speed = value; } }
        // the time played so far runs on at the speed it had
        internal void Advance() { m_Time += (Time.time - m_Stamp) * m_Speed; m_Stamp = Time.time; }
        internal void Rewind() { m_Time = 0f; m_Stamp = Time.time; }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] AnimationClip m_Clip;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationState m_Playing;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null && GetClip(value.name) == null) m_Clips.Add(value); } }
        [field: SerializeField] public WrapMode wrapMode { get; set; }

        // the state of a clip, or null when there is no clip of that name
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                AnimationClip c = GetClip(name);
                if (c == null) return null;
                if (!m_States.TryGetValue(name, out state)) m_States[name] = state = new AnimationState { m_Clip = c };
                return state;
            }
        }

        public bool isPlaying { get { return m_Playing != null && IsPlaying(m_Playing.name); } }
        public bool IsPlaying(string name)
        {
            if (m_Playing == null || m_Playing.name != name) return false;
            m_Playing.Advance();
            if (wrapMode == WrapMode.Loop || m_Playing.m_Time <= m_Playing.m_Clip.length) return true;
            m_Playing = null;
            return false;
        }

        // the clip is kept under the new name
        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.RemoveAll(c => c.name == newName);
            m_States.Remove(newName);
            m_Clips.Add(new AnimationClip { name = newName, length = clip.length });
        }
        public AnimationClip GetClip(string name) { return m_Clips.Find(c => c.name == name); }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            state.Rewind();
            m_Playing = state;
            return true;
        }
        public void Rewind(string name) { AnimationState state = this[name]; if (state != null) state.Rewind(); }
    }
}
