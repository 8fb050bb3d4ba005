// Base of the post-process effects on the camera (FocusEffect, HighlightEffect, MotionBlurEffect).
using System.Collections.Generic;
using UnityEngine;

public class PPEffect : MonoBehaviour
{
    /// <summary>
    /// Per-target record: the renderers found under the object when it was added, a property block,
    /// the extra arguments given to AddObj, and the layers saved by SetLayer.
    /// </summary>
    public class TargetInfo
    {
        public Renderer[] renderers;
        public MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        public object[] args;
        int[] layers;

        public TargetInfo(GameObject obj, object[] args)
        {
            // Renderers are gathered once here, so children added later are not included; a
            // renderer destroyed since reads as null and SetLayer and RestoreLayer skip it.
            renderers = obj.GetComponentsInChildren<Renderer>();
            layers = new int[renderers.Length];
            this.args = args;
        }

        /// <summary>
        /// Saves each renderer's current layer before moving it, so RestoreLayer can put it back;
        /// call them as a pair, SetLayer first, since layers starts as all zeros.
        /// </summary>
        public void SetLayer(int layer)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                {
                    layers[i] = renderers[i].gameObject.layer;
                    renderers[i].gameObject.layer = layer;
                }
            }
        }

        public void RestoreLayer()
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                {
                    renderers[i].gameObject.layer = layers[i];
                }
            }
        }
    }

    /// <summary>
    /// Keyed by GameObject, so one object has at most one TargetInfo per effect.
    /// </summary>
    protected Dictionary<GameObject, TargetInfo> objs = new Dictionary<GameObject, TargetInfo>();

    public int objCount
    {
        get { return objs.Count; }
    }

    public void AddObj(GameObject obj, params object[] args)
    {
        TargetInfo ti = new TargetInfo(obj, args);
        // Indexer assignment replaces a record for an object already present instead of throwing,
        // and OnObjAdded still runs for the new one.
        objs[obj] = ti;
        OnObjAdded(ti);
        enabled = true;
    }

    public void RemoveObj(GameObject obj)
    {
        objs.Remove(obj);
        // The component stays enabled only while at least one target remains.
        enabled = objs.Count > 0;
    }

    protected virtual void OnObjAdded(TargetInfo ti)
    {
    }

    // one blur pass: four taps around each pixel, spread wider with each iteration
    public void FourTapCone(RenderTexture source, RenderTexture dest, Material mat, int iteration, float spread)
    {
        // The offset grows linearly with the pass: spread 0.5 gives 0.5 on iteration 0 and 1.5 on
        // iteration 2, written to _Offsets as (-off, -off, off, off).
        float off = 0.5f + iteration * spread;
        mat.SetVector("_Offsets", new Vector4(-off, -off, off, off));
        Graphics.Blit(source, dest, mat);
    }

    public void DownSample4x(RenderTexture source, RenderTexture dest, Material mat)
    {
        mat.SetVector("_Offsets", new Vector4(-1f, -1f, 1f, 1f));
        Graphics.Blit(source, dest, mat);
    }
}
