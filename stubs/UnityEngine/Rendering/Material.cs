// Stand-in for the Unity engine (UnityEngine.Material, MaterialPropertyBlock, Shader): materials keep the
// shader and the property values they are given; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal Shader() { }
        internal Shader(string name) { this.name = name; }

        public bool isSupported { get { return true; } }
        /// <summary>
        /// Any name gives a new shader, where Unity returns null for a shader it does not know.
        /// </summary>
        public static Shader Find(string name) { return new Shader(name); }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        // the source text of a shader: its name is the quoted name after "Shader"
        public Material(string contents)
        {
            string[] parts = contents.Split('"');
            shader = new Shader(parts.Length > 1 ? parts[1] : "");
        }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; renderQueue = source.renderQueue;
            foreach (var pair in source.m_Values) m_Values[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(string name) { object v; return m_Values.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        /// <summary>
        /// True only for names set on this material, where Unity asks whether the shader declares
        /// the property.
        /// </summary>
        public bool HasProperty(string name) { return m_Values.ContainsKey(name); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void Clear() { m_Values.Clear(); }
        public void AddColor(string name, Color value) { m_Values[name] = value; }
        public void AddFloat(string name, float value) { m_Values[name] = value; }
    }
}
