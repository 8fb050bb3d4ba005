// Stands in for NGUI's UITexture: a widget showing a whole texture, with the project's MainTexture that loads a TextureEx.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Shader mShader;
	protected int mPMA = -1;
	TextureEx mTextureEx;

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set
		{
			if (mTexture == value) return;
			RemoveFromPanel();
			mTexture = value;
			MarkAsChanged();
		}
	}

	// the texture given by path; TextureEx shows a placeholder while it loads
	public TextureEx MainTexture
	{
		get { return mTextureEx; }
		set
		{
			mTextureEx = value;
			if (value == null) mainTexture = null;
			else TextureEx.SetUITexture(this, value);
		}
	}

	public override Material material
	{
		get { return mMat; }
		set
		{
			if (mMat == value) return;
			RemoveFromPanel();
			mShader = null;
			mMat = value;
			mPMA = -1;
			MarkAsChanged();
		}
	}

	public override Shader shader
	{
		get { return mMat != null ? mMat.shader : mShader; }
		set
		{
			if (mShader == value) return;
			mShader = value;
			if (mMat == null)
			{
				mPMA = -1;
				MarkAsChanged();
			}
		}
	}

	public bool premultipliedAlpha
	{
		get
		{
			if (mPMA == -1)
			{
				Shader s = shader;
				mPMA = s != null && s.name.Contains("Premultiplied") ? 1 : 0;
			}
			return mPMA == 1;
		}
	}

	// a texture takes its own pixel size
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null) return;
		width = tex.width;
		height = tex.height;
	}
}
