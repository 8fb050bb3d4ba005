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
        int num = Mathf.CeilToInt(this.angle / 10f);
        if (num == 0) {
            return;
        }
        UpdateMat();
        // For example, 90 degrees gives 9 segments of 10 degrees: 11 vertices, 9 triangles and 11
        // outline quads. 95 degrees gives 10 segments of 9.5 degrees.
        float num2 = this.angle / (float)num * 0.0174532924f;
        List<Vector3> list = new List<Vector3>();
        Vector3[] array = new Vector3[2 + num];
        array[0] = new Vector3(0f, 0f, 0f);
        // The sweep starts at +Z plus half the angle and then steps by decreasing angle, so the
        // sector is symmetric about +Z.
        float num3 = this.angle / 2f * 0.0174532924f + 1.57079637f;
        array[1] = new Vector3(this.radius * Mathf.Cos(num3), 0f, this.radius * Mathf.Sin(num3));
        for (int i = 0; i < num; i++) {
            float f = num3 - num2 * (float)(i + 1);
            array[2 + i] = new Vector3(this.radius * Mathf.Cos(f), 0f, this.radius * Mathf.Sin(f));
        }
        int[] array2 = new int[3 * num];
        for (int j = 0; j < num; j++) {
            array2[j * 3] = 0;
            array2[j * 3 + 1] = j + 1;
            array2[j * 3 + 2] = j + 2;
        }
        list.AddRange(array);
        Vector3[] array3 = new Vector3[(2 + num) * 4];
        for (int k = 0; k < 2 + num; k++) {
            Vector3 vector;
            Vector3 vector2;
            // The last edge runs from the final rim point back to the apex, which closes the
            // outline. The first edge, from the apex to index 1, is the other straight side.
            if (k == array.Length - 1) {
                vector = array[k];
                vector2 = array[0];
            } else {
                vector = array[k];
                vector2 = array[k + 1];
            }
            Vector3 vector3 = vector2 - vector;
            vector3.Normalize();
            Vector3 vector4 = Vector3.Cross(Vector3.up, vector3);
            vector4.Normalize();
            vector4 *= this.width / 2f;
            vector4.y = 0.001f;
            array3[k * 4] = vector - vector4;
            array3[k * 4 + 1] = vector + vector4;
            array3[k * 4 + 2] = vector2 - vector4;
            array3[k * 4 + 3] = vector2 + vector4;
        }
        int[] array4 = new int[(2 + num) * 2 * 3];
        // The outline quad vertices are indexed after the 2 + num fan vertices.
        int num4 = array.Length;
        for (int l = 0; l < 2 + num; l++) {
            array4[l * 6] = num4 + l * 4;
            array4[l * 6 + 1] = num4 + l * 4 + 2;
            array4[l * 6 + 2] = num4 + l * 4 + 1;
            array4[l * 6 + 3] = num4 + l * 4 + 1;
            array4[l * 6 + 4] = num4 + l * 4 + 2;
            array4[l * 6 + 5] = num4 + l * 4 + 3;
        }
        list.AddRange(array3);
        this.UpdateMesh(list.ToArray(), array2, array4);
    }
}
