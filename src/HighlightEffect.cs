/*
 * Highlights the objects registered with the PPEffect base by rendering them into a mask and
 * compositing it over the screen. Each frame, OnPreRender moves the targets onto the "PPEffect"
 * layer. A hidden camera then renders them into a screen-sized temporary maskTex with a 16-bit
 * depth buffer. OnRenderImage blits the screen through the combine material with that mask and
 * darkColor. It copies the image unchanged when setup failed, nothing is registered or the mask is
 * missing.
 */
using UnityEngine;

public class HighlightEffect : PPEffect
{
    public Color darkColor = new Color(1f, 1f, 1f, 1f);

    private RenderTexture maskTex;
    private GameObject tmpCam;

    private Shader combineShader;
    private Material combineMat;
    private Shader maskShader;
    private bool bValid = false;

	protected override void OnObjAdded(PPEffect.TargetInfo ti)
	{
		// args[0] is the dark colour; each added target overwrites the shared field, so the most
		// recent one applies to all.
		darkColor = (Color)ti.args[0];
	}

	private void Start()
	{
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
		{
			enabled = false;
			return; }

		combineShader = Shader.Find("Hidden/HighLightEffect");
		
		if (!combineShader || !combineShader.isSupported)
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

        CleanUpTextures();
    }

    private void DrawMask()
    {
        if (objCount <= 0 || bValid == false)
            return;

        // The previous frame's mask is still held, so it is returned to the pool before a new one
        // is taken.
        CleanUpTextures();

        maskTex = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
        if (maskTex == null)
            return;

        // Created once and hidden from the hierarchy and saved scenes, so OnDestroy must destroy
        // it explicitly.
        if (tmpCam == null)
        {
            tmpCam = new GameObject("_Hightlight_Camera");
            tmpCam.AddComponent<Camera>();
            tmpCam.hideFlags = HideFlags.HideAndDontSave;
        }

        tmpCam.camera.CopyFrom(this.camera);
        tmpCam.camera.backgroundColor = new Color(0, 0, 0, 0);
        tmpCam.camera.clearFlags = CameraClearFlags.SolidColor;
        tmpCam.camera.cullingMask = 1 << LayerMask.NameToLayer("PPEffect");

		// The forward path is used only when a GameConfig instance exists and reports HANGHAI;
		// every other case, including a missing instance, uses VertexLit.
		if (GameConfig.Instance != null && GameConfig.Instance.gameType == GameConfig.GameType.HANGHAI)
			tmpCam.camera.renderingPath = RenderingPath.Forward;
		else
			tmpCam.camera.renderingPath = RenderingPath.VertexLit;

        tmpCam.camera.hdr = false;
        tmpCam.camera.useOcclusionCulling = false;

        DrawMask(tmpCam.camera);
    }

    private void OnPreRender()
    {
        DrawMask();
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (objCount <= 0 || bValid == false || maskTex == null)
        {
            Graphics.Blit(source, destination);
            return;
        }

        combineMat.SetTexture("_Mask", maskTex);
        combineMat.SetColor("_DarkColor", darkColor);
        Graphics.Blit(source, destination, combineMat);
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
        // A plain Render rather than a replacement shader, so the mask is drawn with the objects'
        // own materials.
        cam.Render();
        foreach (TargetInfo ti in objs.Values)
        {
            ti.RestoreLayer();
        }
    }

    private void CleanUpTextures()
    {
        if (maskTex)
        {
            RenderTexture.ReleaseTemporary(maskTex);
            maskTex = null;
        }
    }
}
