/*
 * For the camera it sits on, turns fog off and sets a fixed grey ambient light just before
 * rendering, then restores the previous global settings afterwards, so other cameras keep theirs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneBoxCamera : MonoBehaviour
{
    bool oldFogSetting = false;
    Color oldEnvColor;

    void OnPreRender()
    {
        oldFogSetting = RenderSettings.fog;
        oldEnvColor = RenderSettings.ambientLight;

        RenderSettings.fog = false;
        RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1f);
    }

    void OnPostRender()
    {
        RenderSettings.fog = oldFogSetting;
        RenderSettings.ambientLight = oldEnvColor;
    }
}
