/*
 * Smears registered objects across frames by accumulating their images. Before each frame, the
 * targets are moved onto the "PPEffect" layer and drawn by a hidden camera into a temporary
 * tmpTex, using the colour replacement shader and each target's property block. OnRenderImage
 * blends tmpTex into the persistent accumTex through the accum material. It then composites
 * accumTex over the screen with the combine material and releases tmpTex. accumTex lives across
 * frames and is rebuilt when the source size changes.
 */
using UnityEngine;

public class MotionBlurEffect : PPEffect
{
    public float blurAmount = 0.9f;

    private RenderTexture accumTex;
    private RenderTexture tmpTex;
    private GameObject tmpCam;

    private Shader accumShader;
    private Material accumMat;
    private Shader combineShader;
    private Material combineMat;
    private Shader colorShader;
    private bool bValid = false;

	protected override void OnObjAdded(PPEffect.TargetInfo ti)
	{
		Color accum = Color.white;
		// White with zero alpha is placed in the target's block as _AccumColor when the target is
		// registered.
		accum.a = 0f;
		ti.mpb.AddColor("_AccumColor", accum);
	}

	private void Start()
	{
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
		{
			enabled = false;
			return; }

		accumShader = Shader.Find("Hidden/AccumEffect");
		if (!accumShader || !accumShader.isSupported)
		{
			enabled = false;
			return; }

		combineShader = Shader.Find("Hidden/MotionBlurEffect");
		
		if (!combineShader || !combineShader.isSupported)
		{
			enabled = false;
			return; }

		colorShader = Shader.Find("Hidden/RenderColor");
		if (!colorShader || !colorShader.isSupported)
		{
			enabled = false;
			return; }

		accumMat = new Material(accumShader);
		accumMat.hideFlags = HideFlags.DontSave;

		combineMat = new Material(combineShader);
		combineMat.hideFlags = HideFlags.DontSave;

		bValid = true;
		// Setup succeeded; the component stays enabled only if objects are already registered.
		enabled = objCount > 0;
	}

    private void OnDestroy()
    {
        // accumTex is created with new rather than GetTemporary, so it is destroyed here instead
        // of released.
        if (accumTex)
            DestroyImmediate(accumTex);
        if (tmpCam)
            DestroyImmediate(tmpCam);
        if (accumMat)
            DestroyImmediate(accumMat);
        if (combineMat)
            DestroyImmediate(combineMat);

        CleanUpTextures();
    }

    private void DrawMotionBlur()
    {
        if (objCount <= 0 || bValid == false)
            return;

        // tmpTex is released at the end of OnRenderImage, so each frame takes a fresh one here.
        tmpTex = RenderTexture.GetTemporary(Screen.width, Screen.height);
        if (tmpTex == null)
            return;

        if (!tmpCam)
        {
            tmpCam = new GameObject("_MotionBlur_Camera");
            tmpCam.AddComponent<Camera>();
            tmpCam.hideFlags = HideFlags.HideAndDontSave;
        }

        tmpCam.camera.CopyFrom(this.camera);
        tmpCam.camera.backgroundColor = new Color(0, 0, 0, 0);
        tmpCam.camera.clearFlags = CameraClearFlags.SolidColor;
        tmpCam.camera.cullingMask = 1 << LayerMask.NameToLayer("PPEffect");

        DrawColor(tmpCam.camera);
    }

    private void OnPreRender()
    {
        DrawMotionBlur();
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (objCount <= 0 || bValid == false || tmpTex == null)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // Recreated when missing or when the source size changes (e.g. after a window resize); the
        // old contents are lost, so accumulation restarts from empty.
        if (accumTex == null || accumTex.width != source.width || accumTex.height != source.height)
        {
            if (accumTex != null)
                DestroyImmediate(accumTex);
            accumTex = new RenderTexture(source.width, source.height, 0);
            accumTex.hideFlags = HideFlags.HideAndDontSave;
        }

        // Clamped to [0, 0.92] and written back into the public field; _AccumOrig receives the
        // remainder, e.g. 0.9 gives 0.1.
        blurAmount = Mathf.Clamp(blurAmount, 0.0f, 0.92f);

        accumMat.SetTexture("_MainTex", accumTex);
        accumMat.SetFloat("_AccumOrig", 1.0f - blurAmount);

        // accumTex is drawn onto without being cleared because it must keep last frame's contents;
        // this marks that as intended.
        accumTex.MarkRestoreExpected();
        Graphics.Blit(tmpTex, accumTex, accumMat);
        combineMat.SetTexture("_AccumTex", accumTex);

        Graphics.Blit(source, destination, combineMat);
        // tmpTex is freed after compositing, so a later OnRenderImage without a new OnPreRender
        // copies the image unchanged.
        CleanUpTextures();
    }

    private void DrawColor(Camera cam)
    {
        int layer = LayerMask.NameToLayer("PPEffect");
        foreach (TargetInfo ti in objs.Values)
        {
            ti.SetLayer(layer);
            foreach (Renderer r in ti.renderers)
            {
                // Unlike the outline pass, the renderers' previous blocks are not saved, so they
                // keep ti.mpb after this render.
                r.SetPropertyBlock(ti.mpb);
            }
        }
        cam.targetTexture = tmpTex;
        cam.RenderWithShader(colorShader, "RenderType");
        foreach (TargetInfo ti in objs.Values)
        {
            ti.RestoreLayer();
        }
    }

    private void CleanUpTextures()
    {
        if (tmpTex != null)
        {
            RenderTexture.ReleaseTemporary(tmpTex);
            tmpTex = null;
        }
    }
}
