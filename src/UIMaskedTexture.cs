/// <summary>
/// NGUI is a great UI solution, however it would be even better if it had support for more shaders.
/// Unfortunately it's a tough call to predict what people want. Thus the thought arose -- how about
/// we allow custom shaders?
/// </summary>

using UnityEngine;

/// <summary>
/// Example custom NGUI widget that can have its own shader.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI MaskedTexture")]
public class UIMaskedTexture : UITexture
{
	/// <summary>
	/// Unlit alpha-masked and greyscale filled Shader.
	/// </summary>
	[SerializeField][HideInInspector]
	Texture mMaskTexture;
	// Masked texture.
	[HideInInspector]
	protected Material mMaskedMat;
	[SerializeField][HideInInspector]
	protected float mGreyFillAmount;

	[HideInInspector]
	protected bool  _enable = true;

	void OnDestroy ()
	{
		if (mMaskedMat != null)
			NGUITools.DestroyImmediate(mMaskedMat);
	}

	/// <summary>
	/// UIBasicSprite always has a material. It's automatically created if none was specified.
	/// </summary>
	public override Material material
	{
		get
		{
			if (mMaskedMat == null)
			{
				if (mShader == null)
				{
					mShader = Shader.Find("Unlit/Transparent Colored Mask");
				}
				mMaskedMat = new Material(shader);
				mMaskedMat.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
				mMaskedMat.mainTexture = mTexture;
				mMaskedMat.SetFloat("_GreyFillAmount", mGreyFillAmount);
				mMaskedMat.SetTexture("_MaskTex", mMaskTexture);
			}
			return mMaskedMat;
		}
		set
		{
			if (mMaskedMat != value)
			{
				RemoveFromPanel();

				mMaskedMat = value;
				if (mMaskedMat != null)
				{
					mMaskedMat.mainTexture = mTexture;
					mMaskedMat.SetFloat("_GreyFillAmount", mGreyFillAmount);
					mMaskedMat.SetTexture("_MaskTex", mMaskTexture);
				}
				mPMA = -1;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// UITexture's shader is used in case the non-atlas texture is used.
	/// </summary>

	public override Shader shader
	{
		get
		{
			if (mMat != null) return mMat.shader;
			if (mShader == null)
			{
				mShader = Shader.Find("Unlit/Transparent Colored Masked");
			}
			return mShader;
		}
		set
		{
			if (mShader != value)
			{
				mShader = value;

				if (mMaskedMat != null)
				{
					RemoveFromPanel();
					mMaskedMat.shader = mShader;
				}

				if (mMat == null)
				{
					mPMA = -1;
					MarkAsChanged();
				}
			}
		}
	}

	/// <summary>
	/// Main and Mask textures the sprite should be using.
	/// </summary>

	public override Texture mainTexture
	{
		get
		{
			return mTexture;
		}
		set
		{
			if (mTexture != value)
			{
				RemoveFromPanel();

				mTexture = value;
				if (material != null) material.SetTexture("_MainTex", mTexture);
				MarkAsChanged();
			}
		}
	}

	public Texture maskTexture
	{
		get { return mMaskTexture; }
		set
		{
			if (mMaskTexture != value)
			{
				RemoveFromPanel();

				mMaskTexture = value;
				if (material != null) material.SetTexture("_MaskTex", mMaskTexture);
				MarkAsChanged();
			}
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
                greyFillAmount = _enable ? 0 : 1;
            }
        }
    }
    /// <summary>
    /// Extra optional Masked Texture property -- instead of creating an alpha-channel mask just to achieve the masking effect, the "greyscale" color
    /// component value of a pixel can also be used to mask the pixel's visibility. Using this option lets you achieve an alternative tween effect.
    /// </summary>

    public float greyFillAmount
	{
		get
		{
			return mGreyFillAmount;
		}
		set
		{
			float val = Mathf.Clamp01(value);
			if (mGreyFillAmount != val)
			{
				mGreyFillAmount = val;
				if (material != null) material.SetFloat("_GreyFillAmount", mGreyFillAmount);
				if (drawCall != null)
				{
					if (drawCall.dynamicMaterial != null)
						drawCall.dynamicMaterial.SetFloat("_GreyFillAmount", mGreyFillAmount);
				}
				else
				{
					RemoveFromPanel();
					MarkAsChanged();
				}
			}
		}
	}
}
