/*
 * Builds a rectangle marker in the XZ plane, with width along X and length along Z, centred on
 * centerOffset (its x moves the shape along X, its y along Z). Two triangles fill it, and four
 * thin quads in a second submesh outline it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUnitRectIndicator : GameUnitWarningIndicatorBase {
    public float width = 2f;
    public float length = 5f;
    public Vector2 centerOffset = Vector2.zero;
    public float outlineWidth = 0.04f;

    public override void Redraw() {
        UpdateMat();
        List<Vector3> vertices = new List<Vector3>();
        Vector3[] corners = new Vector3[4];
        // The corners go round as back-left, back-right, front-right, front-left. With width 2,
        // length 5 and no offset, they sit at x = ±1 and z = ±2.5.
        corners[0] = new Vector3(0f - this.width / 2f + this.centerOffset.x, 0f, 0f - this.length / 2f + this.centerOffset.y);
        corners[1] = new Vector3(this.width / 2f + this.centerOffset.x, 0f, 0f - this.length / 2f + this.centerOffset.y);
        corners[2] = new Vector3(this.width / 2f + this.centerOffset.x, 0f, this.length / 2f + this.centerOffset.y);
        corners[3] = new Vector3(0f - this.width / 2f + this.centerOffset.x, 0f, this.length / 2f + this.centerOffset.y);
        // The two triangles, 0-3-1 and 1-3-2, split the rectangle along the diagonal from corner 1
        // to corner 3.
        int[] fillTriangles = new int[6]
        {
            0,
            3,
            1,
            1,
            3,
            2
        };
        vertices.AddRange(corners);
        // Four edges with four corners each give 16 outline vertices and 24 indices, all placed
        // after the 4 fill corners.
        Vector3[] outlineVertices = new Vector3[16];
        for (int i = 0; i < corners.Length; i++) {
            Vector3 edgeStart = corners[i];
            Vector3 edgeEnd = corners[(i != corners.Length - 1) ? (i + 1) : 0];
            Vector3 edgeDir = edgeEnd - edgeStart;
            edgeDir.Normalize();
            Vector3 sideOffset = Vector3.Cross(Vector3.up, edgeDir);
            sideOffset.Normalize();
            sideOffset *= this.outlineWidth / 2f;
            // After scaling, y is forced to 0.001, so the corners on one side of each edge sit
            // slightly below the plane and those on the other side slightly above.
            sideOffset.y = 0.001f;
            outlineVertices[i * 4] = edgeStart - sideOffset;
            outlineVertices[i * 4 + 1] = edgeStart + sideOffset;
            outlineVertices[i * 4 + 2] = edgeEnd - sideOffset;
            outlineVertices[i * 4 + 3] = edgeEnd + sideOffset;
        }
        int[] outlineTriangles = new int[24];
        int outlineStart = corners.Length;
        for (int j = 0; j < 4; j++) {
            outlineTriangles[j * 6] = outlineStart + j * 4;
            outlineTriangles[j * 6 + 1] = outlineStart + j * 4 + 2;
            outlineTriangles[j * 6 + 2] = outlineStart + j * 4 + 1;
            outlineTriangles[j * 6 + 3] = outlineStart + j * 4 + 1;
            outlineTriangles[j * 6 + 4] = outlineStart + j * 4 + 2;
            outlineTriangles[j * 6 + 5] = outlineStart + j * 4 + 3;
        }
        vertices.AddRange(outlineVertices);
        UpdateMesh(vertices.ToArray(), fillTriangles, outlineTriangles);
    }
}
