/*
 * Holds shared fonts, atlases, textures, shaders, skins and other objects on an object kept across
 * scene loads. A static instance is set in Awake and cleared on destroy. Skins and shaders are
 * found by name, returning the first match or null.
 */
using UnityEngine;

public class SharedData : MonoBehaviour
{
    public GameObject[] Fonts;
    public GameObject[] Altases;
    public Texture[] Textures;
    public Shader[] Shaders;
    public GUISkin[] Skins;
    public GameObject[] Others;

    public static SharedData instance { get; private set; }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public GUISkin FindSkin(string name)
    {
        foreach (GUISkin skin in Skins)
        {
            if (skin.name == name)
            {
                return skin;
            }
        }
        return null;
    }

    public Shader FindShader(string name)
    {
        foreach (Shader shader in Shaders)
        {
            if (shader.name == name)
            {
                return shader;
            }
        }
        return null;
    }
}
