// Stands in for NGUI's UIPanel: holds the widgets below it, their shared alpha, depth and clip region; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum Clipping { None, SoftClip }

	// the enabled panels, by depth
	public static List<UIPanel> list = new List<UIPanel>();

	public List<UIWidget> widgets = new List<UIWidget>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Clipping mClipping = Clipping.None;
	// centre x, y and size z, w of the clipped area, before the offset
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

	public override float alpha
	{
		get { return mAlpha; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mAlpha == value) return;
			mAlpha = value;
			foreach (UIWidget w in widgets) w.MarkAsChanged();
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth == value) return;
			mDepth = value;
			SortPanels();
		}
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	// the visible size: the clip region, or else the screen in UI units
	public Vector2 GetViewSize()
	{
		if (mClipping != Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adjustment = root != null ? root.pixelSizeAdjustment : 1f;
		return new Vector2(Screen.width * adjustment, Screen.height * adjustment);
	}

	public void AddWidget(UIWidget w)
	{
		if (!widgets.Contains(w)) widgets.Add(w);
	}

	public void RemoveWidget(UIWidget w) { widgets.Remove(w); }

	// brings every changed widget up to date
	public void Refresh()
	{
		for (int i = 0; i < widgets.Count; ++i) widgets[i].UpdateGeometry();
	}

	static void SortPanels() { list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth)); }

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		SortPanels();
	}

	void OnDisable() { list.Remove(this); }

	void LateUpdate() { Refresh(); }
}
