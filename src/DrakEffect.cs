/*
 * Runs the camera image through a material built from the "Hidden/DarkEffect" shader. Start
 * disables the component when image effects or that shader are unsupported. Without the material,
 * OnRenderImage copies the image unchanged. The static SetEnable finds the component on the main
 * camera, adding it if needed, and sets its enabled flag.
 */
using UnityEngine;

public class DrakEffect : MonoBehaviour
{
    private Shader grayShader;
    private Material grayMat;

	private void Start()
	{
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return; }

		grayShader = Shader.Find("Hidden/DarkEffect");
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
        if (grayMat)
            Graphics.Blit(source, destination, grayMat);
        else
            Graphics.Blit(source, destination);
    }

    public static void SetEnable(bool enable)
    {
        Camera main = Camera.main;
        // Nothing happens when there is no main camera or its GameObject is inactive, so the call
        // must be repeated once one exists.
        if (main != null && main.gameObject.activeSelf)
        {
            DrakEffect de = main.gameObject.GetComponent<DrakEffect>();
            if (de == null)
            {
                de = main.gameObject.AddComponent<DrakEffect>();
            }
            de.enabled = enable;
        }
    }
}
