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
        List<Vector3> list = new List<Vector3>();
        Vector3[] array = new Vector3[4];
        // The corners go round as back-left, back-right, front-right, front-left. With width 2,
        // length 5 and no offset, they sit at x = ±1 and z = ±2.5.
        array[0] = new Vector3(0f - this.width / 2f + this.centerOffset.x, 0f, 0f - this.length / 2f + this.centerOffset.y);
        array[1] = new Vector3(this.width / 2f + this.centerOffset.x, 0f, 0f - this.length / 2f + this.centerOffset.y);
        array[2] = new Vector3(this.width / 2f + this.centerOffset.x, 0f, this.length / 2f + this.centerOffset.y);
        array[3] = new Vector3(0f - this.width / 2f + this.centerOffset.x, 0f, this.length / 2f + this.centerOffset.y);
        // The two triangles, 0-3-1 and 1-3-2, split the rectangle along the diagonal from corner 1
        // to corner 3.
        int[] array2 = new int[6]
        {
            0,
            3,
            1,
            1,
            3,
            2
        };
        list.AddRange(array);
        // Four edges with four corners each give 16 outline vertices and 24 indices, all placed
        // after the 4 fill corners.
        Vector3[] array3 = new Vector3[16];
        for (int i = 0; i < array.Length; i++) {
            Vector3 vector = array[i];
            Vector3 vector2 = array[(i != array.Length - 1) ? (i + 1) : 0];
            Vector3 vector3 = vector2 - vector;
            vector3.Normalize();
            Vector3 vector4 = Vector3.Cross(Vector3.up, vector3);
            vector4.Normalize();
            vector4 *= this.outlineWidth / 2f;
            // After scaling, y is forced to 0.001, so the corners on one side of each edge sit
            // slightly below the plane and those on the other side slightly above.
            vector4.y = 0.001f;
            array3[i * 4] = vector - vector4;
            array3[i * 4 + 1] = vector + vector4;
            array3[i * 4 + 2] = vector2 - vector4;
            array3[i * 4 + 3] = vector2 + vector4;
        }
        int[] array4 = new int[24];
        int num = array.Length;
        for (int j = 0; j < 4; j++) {
            array4[j * 6] = num + j * 4;
            array4[j * 6 + 1] = num + j * 4 + 2;
            array4[j * 6 + 2] = num + j * 4 + 1;
            array4[j * 6 + 3] = num + j * 4 + 1;
            array4[j * 6 + 4] = num + j * 4 + 2;
            array4[j * 6 + 5] = num + j * 4 + 3;
        }
        list.AddRange(array3);
        UpdateMesh(list.ToArray(), array2, array4);
    }
}
