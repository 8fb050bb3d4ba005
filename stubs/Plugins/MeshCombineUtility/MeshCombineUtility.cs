// Stand-in for Unity's Standard Assets MeshCombineUtility: merges meshes into one, each moved by its instance's matrix.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    // Strips are not built: the result is always a triangle list. The engine stand-in's Mesh holds
    // vertices and the triangles of its first submesh only, so those are what is carried over.
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        foreach (MeshInstance combine in combines)
        {
            if (combine.mesh == null)
            {
                continue;
            }
            int offset = vertices.Count;
            foreach (Vector3 vertex in combine.mesh.vertices)
            {
                vertices.Add(combine.transform.MultiplyPoint(vertex));
            }
            foreach (int index in combine.mesh.triangles)
            {
                triangles.Add(index + offset);
            }
        }
        Mesh mesh = new Mesh();
        mesh.name = "Combined Mesh";
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
