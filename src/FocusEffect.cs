/*
 * Outlines the objects registered with the PPEffect base and composites the outline over the
 * screen. Before each frame, OnPreRender moves the targets onto the "PPEffect" layer and renders
 * them twice with a hidden camera. The first render uses the outline shader, with each renderer's
 * property block swapped for its target's outline colour and width, and writes to outlineTex. The
 * second uses the mask shader and writes to maskTex. OnRenderImage downsamples the outline to
 * quarter size and blurs it with ping-pong passes. It then blits the screen through the combine
 * material with that outline, the mask, darkColor and blink. The effect falls back to a plain copy
 * when setup failed, nothing is registered or a texture is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class FocusEffect : PPEffect
{
    public float blink;
    public Color darkColor = Color.white;
    public int blurIterations = 1;
    public float blurSpread = 0.25f;
    public float WidthMultiplier = 1.0f;

    private RenderTexture outlineTex;
    private RenderTexture maskTex;

    private GameObject tmpCam;

    private Shader combineShader;
    private Material combineMat;

    private Shader outlineShader;
    private Shader maskShader;
    private bool bValid = false;

    private Shader blurShader;
    private Material blurMat;

    /// <summary>
    /// Scratch blocks reused across frames to hold each renderer's own property block while the
    /// outline block is applied; the list grows on demand and is never shrunk.
    /// </summary>
    List<MaterialPropertyBlock> oldmpbs = new List<MaterialPropertyBlock>();

	protected override void OnObjAdded(PPEffect.TargetInfo ti)
	{
		// args is read by position: 0 outline colour, 1 width scaled by WidthMultiplier (2 × 1.5
		// gives 3), 2 dark colour, 3 blink; the last two overwrite shared fields, so the most
		// recently added target sets them for all.
		ti.mpb.AddColor("_OutlineColor", (Color)ti.args[0]);
		ti.mpb.AddFloat("_OutlineWidth", (float)ti.args[1] * WidthMultiplier);
		darkColor = (Color)ti.args[2];
		blink = (float)ti.args[3];
	}

	private void Start()
	{
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
		{
			enabled = false;
			return; }

		combineShader = Shader.Find("Hidden/OutlineEffect");

		if (!combineShader || !combineShader.isSupported)
		{
			enabled = false;
			return; }

		outlineShader = Shader.Find("Hidden/RenderOutline");
		if (!outlineShader || !outlineShader.isSupported)
		{
			enabled = false;
			return; }

		maskShader = Shader.Find("Hidden/RenderMask");
		if (!maskShader || !maskShader.isSupported)
		{
			enabled = false;
			return; }

		combineMat = new Material(combineShader);
		combineMat.hideFlags = HideFlags.DontSave;

		blurShader = Shader.Find("Hidden/BlurEffect");
		if (!blurShader || !blurShader.isSupported)
		{
			enabled = false;
			return; }

		blurMat = new Material(blurShader);
		blurMat.hideFlags = HideFlags.DontSave;

		bValid = true;
		// Setup succeeded; the component stays enabled only if objects are already registered.
		enabled = objCount > 0;
	}

    private void OnDestroy()
    {
        if (tmpCam)
            DestroyImmediate(tmpCam);
        if (combineMat)
            DestroyImmediate(combineMat);
        if (blurMat)
            DestroyImmediate(blurMat);

        CleanUpTextures();
    }

    private void DrawOutline()
    {
        if (objCount <= 0 || bValid == false)
            return;

        // Last frame's textures are still held (OnRenderImage reads but does not free them), so
        // they are returned to the pool before new ones are taken.
        CleanUpTextures();

        outlineTex = RenderTexture.GetTemporary(Screen.width, Screen.height);
        maskTex = RenderTexture.GetTemporary(Screen.width, Screen.height);
        if (outlineTex == null || maskTex == null)
            return;

        // The hidden camera is created once and reused; HideAndDontSave keeps it out of the
        // hierarchy and saved scenes, so OnDestroy has to destroy it.
        if (tmpCam == null)
        {
            tmpCam = new GameObject("_Outline_Camera");
            tmpCam.AddComponent<Camera>();
            tmpCam.hideFlags = HideFlags.HideAndDontSave;
        }

        // Copying the main camera every frame keeps the offscreen renders aligned with the screen;
        // the overrides then clear to transparent black and cull everything but the "PPEffect"
        // layer.
        tmpCam.camera.CopyFrom(this.camera);
        tmpCam.camera.backgroundColor = new Color(0, 0, 0, 0);
        tmpCam.camera.clearFlags = CameraClearFlags.SolidColor;
        tmpCam.camera.cullingMask = 1 << LayerMask.NameToLayer("PPEffect");
        tmpCam.camera.renderingPath = RenderingPath.VertexLit;
        tmpCam.camera.hdr = false;
        tmpCam.camera.useOcclusionCulling = false;

        // The outline pass runs before the mask pass, and both target the same camera; each pass
        // sets and restores the layers itself.
        DrawOutline(tmpCam.camera);
        DrawMask(tmpCam.camera);
    }

    private void OnPreRender()
    {
        DrawOutline();
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (objCount <= 0 || bValid == false || outlineTex == null || maskTex == null)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // Quarter-resolution blur targets, e.g. 1920x1080 gives 480x270; integer division
        // truncates.
        int rtW = source.width / 4;
		int rtH = source.height / 4;
		RenderTexture rt0 = RenderTexture.GetTemporary(rtW, rtH);
		RenderTexture rt1 = RenderTexture.GetTemporary(rtW, rtH);
		
		DownSample4x(outlineTex, rt0, blurMat);

		// The flag marks which texture holds the latest result (true means rt0); each pass reads
		// one, writes the other and flips it. With 1 iteration rt0 goes to rt1 and the flag ends
		// false, so rt1 is used; with 0 iterations the downsampled rt0 is used directly.
		bool doneDualReferenced = true;
		for(int i =0; i < blurIterations; i++)
		{
			if(doneDualReferenced) 
			{ 
				FourTapCone(rt0, rt1, blurMat,i, blurSpread);
			}
			else
			{
				FourTapCone(rt1, rt0, blurMat, i, blurSpread); 
			}
			doneDualReferenced = !doneDualReferenced;
		}

        combineMat.SetTexture("_Outline", doneDualReferenced ? rt0 : rt1);
        combineMat.SetTexture("_Mask", maskTex);
        combineMat.SetColor("_DarkColor", darkColor);
        combineMat.SetFloat("_Blink", blink);
        Graphics.Blit(source, destination, combineMat);

        RenderTexture.ReleaseTemporary(rt0);
        RenderTexture.ReleaseTemporary(rt1);
    }

    private void DrawOutline(Camera cam)
    {
        int layer = LayerMask.NameToLayer("PPEffect");
        int n = 0;
        // Saved blocks are indexed by visiting order; the restore loop walks objs and renderers in
        // the same order and skips the same nulls, so index n pairs each renderer with its own
        // saved block. Changing objs between the loops would break that pairing.
        foreach (TargetInfo ti in objs.Values)
        {
            ti.SetLayer(layer);
            foreach (Renderer r in ti.renderers)
            {
                if (r == null)
                    continue;
                if (n == oldmpbs.Count)
                    oldmpbs.Add(new MaterialPropertyBlock());
                oldmpbs[n].Clear();
                r.GetPropertyBlock(oldmpbs[n++]);
                r.SetPropertyBlock(ti.mpb);
            }
        }
        cam.targetTexture = outlineTex;
        // Replacement rendering with the "RenderType" tag draws the layered targets with
        // outlineShader into outlineTex.
        cam.RenderWithShader(outlineShader, "RenderType");
        n = 0;
        foreach (TargetInfo ti in objs.Values)
        {
            ti.RestoreLayer();
            foreach (Renderer r in ti.renderers)
            {
                if (r == null)
                    continue;
                r.SetPropertyBlock(oldmpbs[n++]);
            }
        }
    }

    private void DrawMask(Camera cam)
    {
        int layer = LayerMask.NameToLayer("PPEffect");
        foreach (TargetInfo ti in objs.Values)
        {
            ti.SetLayer(layer);
        }
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.targetTexture = maskTex;
        cam.RenderWithShader(maskShader, "RenderType");
        foreach (TargetInfo ti in objs.Values)
        {
            ti.RestoreLayer();
        }
    }

    /// <summary>
    /// Both textures come from GetTemporary, so they are returned to the pool instead of destroyed;
    /// nulling them makes OnRenderImage fall back to a plain copy until the next DrawOutline.
    /// </summary>
    private void CleanUpTextures()
    {
        if (outlineTex)
        {
            RenderTexture.ReleaseTemporary(outlineTex);
            outlineTex = null;
        }
        if (maskTex)
        {
            RenderTexture.ReleaseTemporary(maskTex);
            maskTex = null;
        }
    }
}
