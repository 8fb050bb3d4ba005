// Stand-in for the Unity engine (UnityEngine.Mesh): keeps the vertices and triangles it is given, with
// their bounds; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        readonly List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices { get { return m_Vertices; } set { m_Vertices = value ?? new Vector3[0]; RecalculateBounds(); } }
        public int[] triangles { get { return m_SubMeshes[0]; } set { m_SubMeshes.Clear(); m_SubMeshes.Add(value ?? new int[0]); } }
        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                if (value > 0 && value < m_SubMeshes.Count) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
            }
        }
        public Bounds bounds { get; set; }

        /// <summary>
        /// No check of the indices against the vertices, which Unity makes before it takes the
        /// triangles; a submesh past subMeshCount throws from the list.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = triangles ?? new int[0]; }
        public void Clear() { m_Vertices = new Vector3[0]; triangles = null; bounds = new Bounds(); }
        public void MarkDynamic() { }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
