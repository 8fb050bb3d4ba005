/*
 * Runs the camera image through a material built from the "Hidden/GrayEffect" shader. Start
 * disables the component when image effects or that shader are unsupported. The static SetEnable
 * finds or adds the component on the active main camera and sets its enabled flag; without an
 * active main camera it does nothing.
 */
using UnityEngine;

public class GrayEffect : MonoBehaviour 
{
    private Shader grayShader;
    private Material grayMat;

	private void Start()
	{
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return; }

		grayShader = Shader.Find("Hidden/GrayEffect");
		if (!grayShader || !grayShader.isSupported)
		{
			enabled = false;
			return; }

		grayMat = new Material(grayShader);
		grayMat.hideFlags = HideFlags.DontSave;
	}

    private void OnDestroy()
    {
        if (grayMat)
            DestroyImmediate(grayMat);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, grayMat);
    }
    public static void SetEnable(bool enable)
    {
        Camera main = Camera.main;
        if (main != null && main.gameObject.activeSelf)
        {
            GrayEffect ge = main.gameObject.GetComponent<GrayEffect>();
            if (ge == null)
            {
                ge = main.gameObject.AddComponent<GrayEffect>();
            }
            ge.enabled = enable;
        }
    }
}
