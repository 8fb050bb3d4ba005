/*
 * Transform extensions that reset the local pose, reparent, and fetch a component from a child
 * found by path, returning null when the child is missing.
 */
using UnityEngine;

public static class TransformEx
{
    public static void ClearPRS(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// Parents first, then clears, so the reset pose is relative to the new parent.
    /// </summary>
    public static void AttachTo(this Transform t, Transform parent, bool clearPRS = true)
    {
        t.parent = parent;
        if (clearPRS) t.ClearPRS();
    } 

    public static T FindComponent<T>(this Transform t, string path) where T : Component
    {
        var tt = t.Find(path);
        if (tt == null) return default(T);
        return tt.GetComponent<T>();
    }

}
