// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter):
// renderers keep their materials, with Unity's per-renderer copy on first use of material(s); nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced;
        MaterialPropertyBlock m_Block;

        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool castShadows { get; set; } = true;
        [field: SerializeField] public bool receiveShadows { get; set; } = true;
        [field: SerializeField] public bool useLightProbes { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); m_Instanced = false; } }
        // the renderer's own copies of its materials, made the first time they are asked for
        public Material material { get { return materials.Length > 0 ? m_Materials[0] : null; } set { sharedMaterial = value; } }
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }

        /// <summary>
        /// Keeps the block object itself, where Unity copies its values, so later edits to that
        /// block still show in GetPropertyBlock.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (m_Block != null) foreach (var pair in m_Block.m_Values) dest.m_Values[pair.Key] = pair.Value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Gives the shared mesh itself; Unity's getter makes a per-filter copy of the shared mesh
        /// on first use.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
