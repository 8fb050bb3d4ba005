/*
 * Adds a grey "disabled" look to NGUI widgets, and async texture loading with placeholder icons.
 * The sprite and texture subclasses pick between a normal and a grey shader from an enabled flag.
 * Changing the flag swaps the shader and makes the panel rebuild the widget. TextureEx pairs a
 * texture path with a loaded texture and a status. SetUITexture shows the texture, a failure icon,
 * or a loading icon while it fetches the asset. A static map of pending widgets stops a late
 * callback from overwriting a newer request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class UISpriteEx : UISprite
{
    [HideInInspector][SerializeField] protected Material mMat;
    [HideInInspector][SerializeField] protected Shader mShader;
    private Shader normalShader;
    private Shader greyShader;
    [SerializeField][HideInInspector] protected bool _enable = true;
    /// <summary>
    /// Both shaders are looked up by name once and cached; the flag then chooses between them.
    /// </summary>
    private Shader useShader
    {
        get
        {
            if (normalShader == null)
            {
                normalShader = Shader.Find("Unlit/Transparent Colored");
            }
            if (greyShader == null)
            {
                greyShader = Shader.Find("Unlit/Transparent Colored Grey");
            }
            return _enable ? normalShader : greyShader;
        }
    }

    void OnDestroy()
    {
        if (mMat != null)
        {
            // The material belongs to this sprite alone, so it is destroyed with the sprite.
            NGUITools.DestroyImmediate(mMat);
        }
    }

    public override Material material
    {
        get
        {
            if (mMat == null)
            {
                // Create a new material
                if (mShader == null)
                {
                    mShader = useShader;
                }

                mMat = new Material(mShader);
                // Kept out of saved scenes and not editable, since it is rebuilt on demand.
                mMat.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
            }
            
            // The atlas texture is rechecked on every access, so a changed atlas updates the
            // material.
            if (mAtlas != null && mMat.mainTexture != mAtlas.texture)
            {
                mMat.mainTexture = mAtlas.texture;
            }

            return mMat;
        }
    }

    public override Shader shader
    {
        get
        {
            // Once a material exists, its shader is the one in effect.
            if (mMat != null)
            {
                return mMat.shader;
            }
            
            if (mShader == null)
            {
                mShader = useShader;
            }
            
            return mShader;
        }
        set
        {
            if (mShader != value)
            {
                mShader = value;
                if (mMat != null)
                {
                    mMat.shader = mShader;
                }
                // Taking the widget out of its panel and marking it changed forces NGUI to rebuild
                // its draw call with the new shader.
                RemoveFromPanel();
                MarkAsChanged();
            }
        }
    }

    public override bool isEnabled
    {
        get { return _enable; }
        set
        {
            if (_enable != value)
            {
                _enable = value;
                // Goes through the shader setter, so the material and panel are updated too.
                shader = useShader;    
            }
        }
    }
}

[ExecuteInEditMode]
public class UITextureEx : UITexture
{
    private Shader normalShader;
    private Shader greyShader;
    [SerializeField][HideInInspector] protected bool _enable = true;
    private Shader useShader
    {
        get {
            if (normalShader == null)
            {
                normalShader = Shader.Find("Unlit/Transparent Colored");
            }
            if (greyShader == null)
            {
                greyShader = Shader.Find("Unlit/Transparent Colored Grey");
            }
            return _enable ? normalShader : greyShader;
        }
    }
    
    public bool isEnabled
    {
        get { return _enable; }
        set
        {
            if (_enable != value)
            {
                _enable = value;
                // Same swap as the sprite version, followed by an explicit panel rebuild.
                shader = useShader;
                RemoveFromPanel();
                MarkAsChanged();    
            }
        }
    }
}

[Serializable]
public class TextureEx
{
    enum LoadStatus { UnLoad, Loading, Loaded, LoadFailed }
    [SerializeField] string texPath;
    Texture tex;
    LoadStatus loadStatus;

    public TextureEx() { texPath = null; tex = null; loadStatus = LoadStatus.UnLoad; } 
    /// <summary>
    /// tex is null here, so the status is always UnLoad.
    /// </summary>
    public TextureEx(string texPath) { this.texPath = texPath; tex = null; loadStatus = tex != null ? LoadStatus.Loaded : LoadStatus.UnLoad; }
    public TextureEx(string texPath, Texture tex) { this.texPath = texPath; this.tex = tex; loadStatus = this.tex != null ? LoadStatus.Loaded : LoadStatus.UnLoad; } 

    public string TexPath { get { return texPath; } }
    public Texture Tex { get { return tex; } }

    public bool IsSameWith(TextureEx rhs)
    {
        return this.texPath == rhs.texPath;
    }

    /// <summary>
    /// Maps each widget's GameObject to the TextureEx it is waiting for; an entry is replaced by a
    /// later request for the same widget.
    /// </summary>
    static Dictionary<UnityEngine.Object, TextureEx> curLoading = new Dictionary<UnityEngine.Object, TextureEx>();
    static Texture2D iconLoading;
    static Texture2D IconLoading { get { iconLoading = iconLoading != null ? iconLoading : Resources.Load("icon/iconLoading", typeof(Texture2D)) as Texture2D; return iconLoading; } }
    static Texture2D iconFailed;
    public static Texture2D IconFailed { get { iconFailed = iconFailed != null ? iconFailed : Resources.Load("icon/iconFailed", typeof(Texture2D)) as Texture2D; return iconFailed; } }
    /// <summary>
    /// A pending load counts only if the widget still waits for a TextureEx with the same path.
    /// </summary>
    static bool IsLoading(UnityEngine.Object obj, TextureEx src) { TextureEx v = null; return curLoading.TryGetValue(obj, out v) && v.IsSameWith(src); }
    static void AddLoading(UnityEngine.Object obj, TextureEx src) { curLoading[obj] = src; }
    static void RemoveLoading(UnityEngine.Object obj) { curLoading.Remove(obj); }
    public static void SetUITexture(UIWidget dest, TextureEx src)
    {
        if (dest == null || src == null) return;
        if (src.tex != null)
        {
            dest.mainTexture = src.tex;
            RemoveLoading(dest.gameObject);
        }
        else if (src.loadStatus == LoadStatus.LoadFailed || string.IsNullOrEmpty(src.texPath))
        {
            // A failed status is kept, so later calls show the failure icon without retrying. An
            // explicit cast from a null Texture, with its empty path, ends here.
            src.loadStatus = LoadStatus.LoadFailed;
            dest.mainTexture = IconFailed;
        }
        else
        {
            // src.tex == null
            AddLoading(dest.gameObject, src);
            // Example: SetUITexture(w, A) then SetUITexture(w, B) before A arrives. The map holds
            // B, so A's callback leaves w alone but still caches A.tex for reuse.
            src.loadStatus = LoadStatus.Loading;
            dest.mainTexture = IconLoading;
            AssetLoader.Load(src.texPath, (asset) => {
                // Unity's == treats a destroyed widget as null, so callbacks for destroyed widgets
                // do nothing.
                if (dest == null) return;
                if (asset == null)
                {
                    src.loadStatus = LoadStatus.LoadFailed;
                    if (IsLoading(dest.gameObject, src))
                    {
                        dest.mainTexture = IconFailed;
                        RemoveLoading(dest.gameObject);
                    }
                }
                else
                {
                    src.loadStatus = LoadStatus.Loaded;
                    src.tex = asset as Texture;
                    if (IsLoading(dest.gameObject, src))
                    {
                        dest.mainTexture = src.tex;
                        RemoveLoading(dest.gameObject);
                    }
                }
            });
        }
    }

    /// <summary>
    /// The path is empty, so a null texture produces the failure icon rather than a load.
    /// </summary>
    public static explicit operator TextureEx(Texture tex)
    {
        return new TextureEx(string.Empty, tex);
    }
}
