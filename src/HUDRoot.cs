using UnityEngine;

/// <summary>
/// Persistent root for HUD objects; its children are destroyed once a scene has finished loading.
/// </summary>

[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HUDRoot : MonoBehaviour
{
    public static GameObject go;

    void Awake() 
    {
        go = this.gameObject;
        DontDestroyOnLoad(this.gameObject);
    }

    public static void OnSceneLoadFinished()
    {
        if (go == null) return;

        for (int i = 0; i < go.transform.childCount; ++i)
        {
            Transform t = go.transform.GetChild(i);
            GameObject.Destroy(t.gameObject);
        }
    }
}
