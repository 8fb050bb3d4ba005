// Stands in for NGUI's UISprite: a widget showing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { RemoveFromPanel(); mAtlas = value; MarkAsChanged(); } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
	}

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	// a sprite takes the pixel size of its atlas rectangle
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sprite = GetAtlasSprite();
		if (sprite == null) return;
		width = sprite.width;
		height = sprite.height;
	}
}
