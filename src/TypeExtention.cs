// Extension helpers.
using UnityEngine;

public static class TypeExtention
{
    /// <summary>
    /// Unity's overloaded == reports a destroyed object as null, but a plain reference check does
    /// not. The second test catches such objects. Any non-Unity object is null only when the
    /// reference is null.
    /// </summary>
    public static bool IsNull(this object obj)
    {
        UnityEngine.Object uobj = obj as UnityEngine.Object;
        return obj == null || (uobj is UnityEngine.Object && uobj == null);
    }

    /// <summary>
    /// Works even on a null receiver, because an extension method is a static call.
    /// </summary>
    public static bool IsNotNull(this object obj)
    {
        return !obj.IsNull();
    }

    /// <summary>
    /// The list includes go's own Transform, so go also gets the layer. Inactive children are
    /// included unless the caller passes false.
    /// </summary>
    public static void SetLayerRecursively(this GameObject go, int layer, bool includeInactive = true)
    {
        if (go == null)
        {
            return;
        }
        foreach (Transform t in go.GetComponentsInChildren<Transform>(includeInactive))
        {
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Inactive children are always included here, and go itself is tagged too.
    /// </summary>
    public static void SetTagRecursively(this GameObject go, string tag)
    {
        if (go == null)
        {
            return;
        }
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.tag = tag;
        }
    }

    // Unity's approximate equality of colours
    public static bool IsSameWith(this Color c1, Color c2)
    {
        return c1 == c2;
    }

    // Breadth first, so the child nearest the top wins when several share the name.
    public static Transform FindRecursively(this Transform root, string name)
    {
        if (root == null)
        {
            return null;
        }
        System.Collections.Generic.Queue<Transform> queue = new System.Collections.Generic.Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform t = queue.Dequeue();
            // The match is exact and case-sensitive, and root itself is checked first.
            if (t.name == name)
            {
                return t;
            }
            for (int i = 0; i < t.childCount; ++i)
            {
                queue.Enqueue(t.GetChild(i));
            }
        }
        return null;
    }
}
