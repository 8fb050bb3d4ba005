using System;
using UnityEngine;

public static class MathMore
{
    /// <summary>
    /// Random position in a sphere around the center
    /// </summary>
    /// <param name="center"></param>
    /// <param name="radius"></param>
    /// <returns></returns>
    public static Vector3 RandomPosition(Vector3 center, float radius)
    {
        float rand = UnityEngine.Random.Range(0, radius);
        float seta = UnityEngine.Random.Range(0, Mathf.PI * 2);
        return center + rand * new Vector3(Mathf.Cos(seta), 0, Mathf.Sin(seta));
    }
}
