// Stands in for NGUI's UIAtlas and UISpriteData: a material whose texture holds named sprite rectangles.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
		set { mSprites = value; }
	}

	public Texture texture { get { return material != null ? material.mainTexture : null; } }

	/// <summary>
	/// No replacement atlas is consulted here, unlike NGUI's UIAtlas, which forwards lookups to its
	/// replacement.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sprite in mSprites)
			if (sprite.name == name) return sprite;
		return null;
	}
}
