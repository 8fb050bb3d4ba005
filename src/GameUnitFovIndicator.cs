/*
 * Builds a sector marker centred on the local +Z axis, with its apex at the origin and rim points
 * no more than 10 degrees apart. A fan fills the region, and outline quads run along both straight
 * edges and the arc.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUnitFovIndicator : GameUnitWarningIndicatorBase {
    private const float maxFanAngle = 10f;
    public float angle = 90f;
    public float radius = 4f;
    public float width = 0.05f;

    public override void Redraw() {
        // Angles outside 0–360 are clamped. An angle of 0 gives no segments and returns before the
        // material or mesh is touched, so any earlier mesh stays in place.
        this.angle = Mathf.Clamp(this.angle, 0f, 360f);
        int segmentCount = Mathf.CeilToInt(this.angle / maxFanAngle);
        if (segmentCount == 0) {
            return;
        }
        UpdateMat();
        // For example, 90 degrees gives 9 segments of 10 degrees: 11 vertices, 9 triangles and 11
        // outline quads. 95 degrees gives 10 segments of 9.5 degrees.
        float stepAngle = this.angle / (float)segmentCount * Mathf.Deg2Rad;
        List<Vector3> vertices = new List<Vector3>();
        Vector3[] fanVertices = new Vector3[2 + segmentCount];
        fanVertices[0] = new Vector3(0f, 0f, 0f);
        // The sweep starts at +Z plus half the angle and then steps by decreasing angle, so the
        // sector is symmetric about +Z.
        float startAngle = this.angle / 2f * Mathf.Deg2Rad + 1.57079637f;
        fanVertices[1] = new Vector3(this.radius * Mathf.Cos(startAngle), 0f, this.radius * Mathf.Sin(startAngle));
        for (int i = 0; i < segmentCount; i++) {
            float rimAngle = startAngle - stepAngle * (float)(i + 1);
            fanVertices[2 + i] = new Vector3(this.radius * Mathf.Cos(rimAngle), 0f, this.radius * Mathf.Sin(rimAngle));
        }
        int[] fanTriangles = new int[3 * segmentCount];
        for (int j = 0; j < segmentCount; j++) {
            fanTriangles[j * 3] = 0;
            fanTriangles[j * 3 + 1] = j + 1;
            fanTriangles[j * 3 + 2] = j + 2;
        }
        vertices.AddRange(fanVertices);
        Vector3[] outlineVertices = new Vector3[(2 + segmentCount) * 4];
        for (int k = 0; k < 2 + segmentCount; k++) {
            Vector3 edgeStart;
            Vector3 edgeEnd;
            // The last edge runs from the final rim point back to the apex, which closes the
            // outline. The first edge, from the apex to index 1, is the other straight side.
            if (k == fanVertices.Length - 1) {
                edgeStart = fanVertices[k];
                edgeEnd = fanVertices[0];
            } else {
                edgeStart = fanVertices[k];
                edgeEnd = fanVertices[k + 1];
            }
            Vector3 edgeDir = edgeEnd - edgeStart;
            edgeDir.Normalize();
            Vector3 sideOffset = Vector3.Cross(Vector3.up, edgeDir);
            sideOffset.Normalize();
            sideOffset *= this.width / 2f;
            sideOffset.y = 0.001f;
            outlineVertices[k * 4] = edgeStart - sideOffset;
            outlineVertices[k * 4 + 1] = edgeStart + sideOffset;
            outlineVertices[k * 4 + 2] = edgeEnd - sideOffset;
            outlineVertices[k * 4 + 3] = edgeEnd + sideOffset;
        }
        int[] outlineTriangles = new int[(2 + segmentCount) * 2 * 3];
        // The outline quad vertices are indexed after the 2 + segmentCount fan vertices.
        int outlineStart = fanVertices.Length;
        for (int l = 0; l < 2 + segmentCount; l++) {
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
