/*
 * Builds a flat disc marker in the XZ plane. A triangle fan forms the filled region and a ring of
 * thin quads forms the outline; both go into one vertex list, which is handed to the base class as
 * submesh 0 and submesh 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUnitCircleIndicator : GameUnitWarningIndicatorBase {
    public float radius = 4f;
    public float width = 0.05f;

    public override void Redraw() {
        UpdateMat();
        // The segment count grows with size: radius 4 gives 12 + 16 = 28 rim points, 2π/28 radians
        // apart.
        int segmentCount = 12 + (int)(this.radius * 4f);
        float stepAngle = 6.28318548f / (float)segmentCount;
        List<Vector3> vertices = new List<Vector3>();
        Vector3[] fanVertices = new Vector3[1 + segmentCount];
        for (int i = 0; i < segmentCount; i++) {
            float rimAngle = stepAngle * (float)i;
            fanVertices[i] = new Vector3(this.radius * Mathf.Cos(rimAngle), 0f, this.radius * Mathf.Sin(rimAngle));
        }
        // The centre is stored last, at index segmentCount, so every fan triangle below uses it as its
        // shared corner.
        fanVertices[segmentCount] = Vector3.zero;
        int[] fanTriangles = new int[3 * segmentCount];
        for (int j = 0; j < segmentCount; j++) {
            fanTriangles[j * 3] = segmentCount;
            fanTriangles[j * 3 + 1] = ((j != segmentCount - 1) ? (j + 1) : 0);
            fanTriangles[j * 3 + 2] = j;
        }
        vertices.AddRange(fanVertices);
        Vector3[] outlineVertices = new Vector3[segmentCount * 4];
        for (int k = 0; k < segmentCount; k++) {
            Vector3 edgeStart = fanVertices[k];
            Vector3 edgeEnd = fanVertices[(k != segmentCount - 1) ? (k + 1) : 0];
            Vector3 edgeDir = edgeEnd - edgeStart;
            edgeDir.Normalize();
            Vector3 sideOffset = Vector3.Cross(Vector3.up, edgeDir);
            sideOffset.Normalize();
            sideOffset *= this.width / 2f;
            sideOffset.y = 0.001f;
            // Each rim edge becomes a quad with two vertices at each end, pushed half the width to
            // either side in XZ. Because y is set after scaling, one side sits 0.001 below the
            // plane and the other 0.001 above it.
            outlineVertices[k * 4] = edgeStart - sideOffset;
            outlineVertices[k * 4 + 1] = edgeStart + sideOffset;
            outlineVertices[k * 4 + 2] = edgeEnd - sideOffset;
            outlineVertices[k * 4 + 3] = edgeEnd + sideOffset;
        }
        int[] outlineTriangles = new int[segmentCount * 2 * 3];
        // The outline indices start after the segmentCount + 1 fan vertices, which are appended first.
        int outlineStart = fanVertices.Length;
        for (int l = 0; l < segmentCount; l++) {
            outlineTriangles[l * 6] = outlineStart + l * 4;
            outlineTriangles[l * 6 + 1] = outlineStart + l * 4 + 2;
            outlineTriangles[l * 6 + 2] = outlineStart + l * 4 + 1;
            outlineTriangles[l * 6 + 3] = outlineStart + l * 4 + 1;
            outlineTriangles[l * 6 + 4] = outlineStart + l * 4 + 2;
            outlineTriangles[l * 6 + 5] = outlineStart + l * 4 + 3;
        }
        vertices.AddRange(outlineVertices);
        this.UpdateMesh(vertices.ToArray(), fanTriangles, outlineTriangles);
    }
}
