/*
 * Blurs the whole picture of the main camera behind a panel that asks for it (PanelLogic's
 * blurScene): a downsample to a quarter and a few widening four-tap passes. SetEnable turns it on
 * and off, adding it to the main camera the first time.
 */
using UnityEngine;

public class ScreenBlurEffect : PPEffect
{
    public int blurIterations = 3;
    public float blurSpread = 0.6f;

    private Material blurMat;

    private void Start()
    {
        Shader blurShader = Shader.Find("Hidden/BlurEffect");
        if (!SystemInfo.supportsImageEffects || !blurShader || !blurShader.isSupported)
        {
            enabled = false;
            return;
        }
        blurMat = new Material(blurShader);
        blurMat.hideFlags = HideFlags.DontSave;
    }

    private void OnDestroy()
    {
        if (blurMat)
            DestroyImmediate(blurMat);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (blurMat == null)
        {
            Graphics.Blit(source, destination);
            return;
        }
        RenderTexture rt0 = RenderTexture.GetTemporary(source.width / 4, source.height / 4);
        RenderTexture rt1 = RenderTexture.GetTemporary(source.width / 4, source.height / 4);
        DownSample4x(source, rt0, blurMat);
        for (int i = 0; i < blurIterations; i++)
        {
            FourTapCone(i % 2 == 0 ? rt0 : rt1, i % 2 == 0 ? rt1 : rt0, blurMat, i, blurSpread);
        }
        Graphics.Blit(blurIterations % 2 == 0 ? rt0 : rt1, destination);
        RenderTexture.ReleaseTemporary(rt0);
        RenderTexture.ReleaseTemporary(rt1);
    }

    public static void SetEnable(bool enable)
    {
        Camera main = Camera.main;
        if (main != null && main.gameObject.activeSelf)
        {
            main.gameObject.AddMissingComponent<ScreenBlurEffect>().enabled = enable;
        }
    }
}
