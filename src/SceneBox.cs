/*
 * Renders the objects placed under ShowPosition into a private RenderTexture through SceneCam.
 * Awake creates a 128x128 texture, removes the UISceneBox layer from the culling mask of every
 * other light, moves this object's hierarchy onto that layer and makes SceneCam see only it.
 * GetRenderTexture reuses or rebuilds the texture for a requested size, SetAvatar swaps a single
 * owned model, AddAvatar parents extra ones, and OnDestroy notifies Owner and frees the model and
 * the texture.
 */
using System;
using UnityEngine;


public class SceneBox : MonoBehaviour
{
    public Camera SceneCam;
    public Transform ShowPosition;
    [HideInInspector]
    public UISceneBox Owner;

    private RenderTexture sceneRT;
    private GameObject avatar;
    private int sceneRTWidth = 128;
    private int sceneRTHeight = 128;
    private Vector3 showPositionScale = Vector3.one;

    void Awake()
    {
        // Without a camera or a show point, no texture is made and the layer setup is skipped.
        if (SceneCam == null || ShowPosition == null)
        {
            return;
        }

        if (!SystemInfo.supportsRenderTextures)
        {
            Debug.LogWarning("start SceneBoxPanel failed. Can't support rendertexture.");
            return;
        }

        // create render texture
        if (sceneRT == null)
        {
            // The 16 is the bit depth of the depth buffer.
            sceneRT = new RenderTexture(sceneRTWidth, sceneRTHeight, 16);
        }

        // light's cullingmask exclude new scene box general layer, to forbidden other lights effect scene box
        UnityEngine.Object[] allLights = GameObject.FindObjectsOfType(typeof(Light));
        for (int i = 0; i < allLights.Length; i++)
        {
            Light l = allLights[i] as Light;
            // Only lights active at this moment are changed, so lights enabled or spawned later
            // can still reach the layer; lights already on UISceneBox keep their mask.
            if (l != null && l.gameObject.layer != LayerMask.NameToLayer("UISceneBox"))
            {
                l.cullingMask &= ~((1) << (LayerMask.NameToLayer("UISceneBox")));
            }
        }

        // set self's cullingMask. include SceneBox(TargetCam), SceneBoxAvatar(self's child)
        int layer = LayerMask.NameToLayer("UISceneBox");
        TypeExtention.SetLayerRecursively(gameObject, layer);
        // The camera sees only this layer, so the rest of the scene never appears in the texture.
        SceneCam.cullingMask = 1 << layer;

        SceneCam.targetTexture = sceneRT;
        // Matching the aspect to the texture keeps the image from stretching.
        SceneCam.aspect = (float)sceneRTWidth / (float)sceneRTHeight;
        // The original scale is kept so that the scale argument of SetAvatar and AddAvatar never
        // compounds: an original of 2 with scale 1.5 gives 3 on every call.
        showPositionScale = ShowPosition.localScale;
    }

    void OnDestroy()
    {
        if (Owner != null)
        {
            Owner.OnSceneBoxDestroy();
        }
        DestroyAvatar();
        // The texture is destroyed explicitly because it is a Unity object and is not freed along
        // with this component.
        GameObject.Destroy(sceneRT);
        sceneRT = null;
    }

    void DestroyAvatar()
    {
        if (avatar != null)
        {
            GameObject.Destroy(avatar);
            avatar = null;
        }
    }

    // public function to get a render texture
    public RenderTexture GetRenderTexture(int w, int h)
    {
        if (sceneRT != null)
        {
            // Any other size destroys the current texture, so a reference a caller still holds
            // then points to a destroyed texture.
            if (sceneRTWidth == w && sceneRTHeight == h)
            {
                return sceneRT;
            }
            else
            {
                GameObject.Destroy(sceneRT);
                sceneRT = null;
            }
        }

        sceneRTWidth = w;
        sceneRTHeight = h;
        sceneRT = new RenderTexture(sceneRTWidth, sceneRTHeight, 16);

        // Without a camera, the new size is still stored and the texture is still returned.
        if (SceneCam != null)
        {
            SceneCam.targetTexture = sceneRT;
            SceneCam.aspect = (float)sceneRTWidth / (float)sceneRTHeight;
        }

        return sceneRT;
    }

    public void SetAvatar(GameObject go, string camPoint = "", float scale = 1.0f)
    {
        // Passing the current avatar does nothing; passing null only clears it.
        if (go == avatar)
        {
            return;
        }

        // clear old
        DestroyAvatar();

        if (go == null)
        {
            return;
        }

        // set new
        avatar = go;
        // From here on the box owns the model, which is destroyed when it is replaced or when the
        // box is destroyed.
        avatar.transform.parent = ShowPosition;
        avatar.transform.ClearPRS();
        // Uses the layer Awake gave this object, so SceneCam renders the model.
        avatar.SetLayerRecursively(gameObject.layer);

        if (!string.IsNullOrEmpty(camPoint))
        {
            Transform camTrans = avatar.transform.FindRecursively(camPoint);
            if (camTrans == null)
            {
                Debug.Log("Can't find " + camPoint + " in prefab");
                // This early return skips the Offset and scale steps, so the model keeps its
                // cleared transform and ShowPosition keeps its old scale.
                return;
            }

            if (SceneCam != null)
            {
                SceneCam.transform.position = camTrans.position;
                SceneCam.transform.rotation = camTrans.rotation;
            }
        }

        // A child named Offset supplies the model's local position and scale under ShowPosition.
        Transform offsetTrans = avatar.transform.FindRecursively("Offset");
        if (offsetTrans)
        {
            avatar.transform.localPosition = offsetTrans.localPosition;
            avatar.transform.localScale = offsetTrans.localScale;
        }
        ShowPosition.localScale = showPositionScale * scale;
    }
    
    public void AddAvatar(GameObject go, string camPoint = "", float scale = 1.0f)
    {
        // Unlike SetAvatar, the object is not stored in avatar, so DestroyAvatar never removes it
        // and several can be added.
        if (go == null)
        {
            return;
        }

        // set new
        go.transform.parent = ShowPosition;
        go.transform.ClearPRS();
        go.SetLayerRecursively(gameObject.layer);

        if (!string.IsNullOrEmpty(camPoint))
        {
            Transform camTrans = go.transform.FindRecursively(camPoint);
            if (camTrans == null)
            {
                Debug.Log("Can't find " + camPoint + " in prefab");
                return;
            }

            if (SceneCam != null)
            {
                SceneCam.transform.position = camTrans.position;
                SceneCam.transform.rotation = camTrans.rotation;
            }
        }

        Transform offsetTrans = go.transform.FindRecursively("Offset");
        if (offsetTrans)
        {
            go.transform.localPosition = offsetTrans.localPosition;
            go.transform.localScale = offsetTrans.localScale;
        }
        // The scale goes on ShowPosition, so it also resizes the current avatar and every earlier
        // addition.
        ShowPosition.localScale = showPositionScale * scale;
    }
}
