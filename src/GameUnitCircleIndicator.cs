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
        int num = 12 + (int)(this.radius * 4f);
        float num2 = 6.28318548f / (float)num;
        List<Vector3> list = new List<Vector3>();
        Vector3[] array = new Vector3[1 + num];
        for (int i = 0; i < num; i++) {
            float f = num2 * (float)i;
            array[i] = new Vector3(this.radius * Mathf.Cos(f), 0f, this.radius * Mathf.Sin(f));
        }
        // The centre is stored last, at index num, so every fan triangle below uses it as its
        // shared corner.
        array[num] = Vector3.zero;
        int[] array2 = new int[3 * num];
        for (int j = 0; j < num; j++) {
            array2[j * 3] = num;
            array2[j * 3 + 1] = ((j != num - 1) ? (j + 1) : 0);
            array2[j * 3 + 2] = j;
        }
        list.AddRange(array);
        Vector3[] array3 = new Vector3[num * 4];
        for (int k = 0; k < num; k++) {
            Vector3 vector = array[k];
            Vector3 vector2 = array[(k != num - 1) ? (k + 1) : 0];
            Vector3 vector3 = vector2 - vector;
            vector3.Normalize();
            Vector3 vector4 = Vector3.Cross(Vector3.up, vector3);
            vector4.Normalize();
            vector4 *= this.width / 2f;
            vector4.y = 0.001f;
            // Each rim edge becomes a quad with two vertices at each end, pushed half the width to
            // either side in XZ. Because y is set after scaling, one side sits 0.001 below the
            // plane and the other 0.001 above it.
            array3[k * 4] = vector - vector4;
            array3[k * 4 + 1] = vector + vector4;
            array3[k * 4 + 2] = vector2 - vector4;
            array3[k * 4 + 3] = vector2 + vector4;
        }
        int[] array4 = new int[num * 2 * 3];
        // The outline indices start after the num + 1 fan vertices, which are appended first.
        int num3 = array.Length;
        for (int l = 0; l < num; l++) {
            array4[l * 6] = num3 + l * 4;
            array4[l * 6 + 1] = num3 + l * 4 + 2;
            array4[l * 6 + 2] = num3 + l * 4 + 1;
            array4[l * 6 + 3] = num3 + l * 4 + 1;
            array4[l * 6 + 4] = num3 + l * 4 + 2;
            array4[l * 6 + 5] = num3 + l * 4 + 3;
        }
        list.AddRange(array3);
        this.UpdateMesh(list.ToArray(), array2, array4);
    }
}
