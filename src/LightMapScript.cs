/*
 * Replaces the scene's lightmaps with the assigned textures when ResetLightmap is called, creating
 * one LightmapData per texture.
 */
using UnityEngine;

/// <summary>
/// lightmap 脚本，用 lightmapTexture 替换当前场景的光照贴图
/// </summary>
public class LightmapScript : MonoBehaviour
{
    public Texture2D[] lightmapTexture;

    public void ResetLightmap()
    {
        // An empty array leaves the current lightmaps untouched. Each new entry sets only
        // lightmapFar.
        if (lightmapTexture.Length <= 0) return;

        //覆盖当前场景关联的Lightmap光照贴图信息
        int count = lightmapTexture.Length;
        LightmapData[] lightmapData = new LightmapData[count];
        for (int i = 0; i < count; ++i)
        {
            LightmapData data = new LightmapData();
            data.lightmapFar = lightmapTexture[i];
            lightmapData[i] = data;
        }

        LightmapSettings.lightmaps = lightmapData;
    }
}
