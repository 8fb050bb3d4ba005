// Stand-in for the Unity engine (UnityEngine.Animator, AnimatorStateInfo): keeps the parameters and, per layer,
// the state it is told to play, whose normalized time runs on with Time (a state lasts one second); nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1 }

    public struct AnimatorStateInfo
    {
        internal int m_ShortHash, m_FullHash;
        internal float m_Normalized;

        public int nameHash { get { return m_FullHash; } }
        public float normalizedTime { get { return m_Normalized; } }
        // the state's own name, or its name after the layer's ("Base Layer.Idle")
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullHash || h == m_ShortHash; }
        // tags belong to the controller's states, which hold none here
        public bool IsTag(string tag) { return false; }
    }

    public sealed class Animator : Behaviour
    {
        class State { public string name; public float start, startNormalized; }

        readonly Dictionary<string, bool> m_Parameters = new Dictionary<string, bool>();
        readonly Dictionary<int, State> m_States = new Dictionary<int, State>();

        [field: SerializeField] public float speed { get; set; } = 1f;
        [field: SerializeField] public bool applyRootMotion { get; set; }
        [field: SerializeField] public AnimatorCullingMode cullingMode { get; set; }
        [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        // the controller's layers are not read: there is the base layer alone
        public int layerCount { get { return 1; } }
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : null; }
        public void SetLayerWeight(int layerIndex, float weight) { }

        // a string hash that stays the same from run to run (FNV-1a)
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { bool v; return m_Parameters.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { m_Parameters[name] = true; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            m_States[layer < 0 ? 0 : layer] = new State { name = stateName, start = Time.time, startNormalized = normalizedTime };
        }
        // the blend is not shown: the new state starts at once
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) { Play(stateName, layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s;
            if (!m_States.TryGetValue(layerIndex, out s)) return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                m_ShortHash = StringToHash(s.name),
                m_FullHash = StringToHash(GetLayerName(layerIndex) + "." + s.name),
                m_Normalized = s.startNormalized + (Time.time - s.start) * speed
            };
        }
    }
}
