// Stands in for NGUI's UIWidget: a sized, coloured, depth-sorted rectangle under a UIPanel; nothing is drawn, the values are kept.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public UIPanel panel;
	public UIDrawCall drawCall;
	protected bool mChanged = true;
	Material mMaterial;

	static BetterList<Vector3> sVerts = new BetterList<Vector3>();
	static BetterList<Vector2> sUvs = new BetterList<Vector2>();
	static BetterList<Color32> sCols = new BetterList<Color32>();

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public float finalAlpha { get { return panel != null ? mColor.a * panel.alpha : mColor.a; } }

	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

	public Pivot pivot
	{
		get { return mPivot; }
		set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } }
	}

	// where the pivot lies in the rectangle: (0, 0) bottom-left to (1, 1) top-right
	public Vector2 pivotOffset
	{
		get
		{
			int column = (int)mPivot % 3, row = (int)mPivot / 3;
			return new Vector2(column * 0.5f, 1f - row * 0.5f);
		}
	}

	public int width
	{
		get { return mWidth; }
		// Widths and heights below zero become zero in this stub, whereas NGUI raises them to the
		// widget's minWidth or minHeight, which is 2 for a plain widget.
		set { value = Mathf.Max(value, 0); if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
	}

	public int height
	{
		get { return mHeight; }
		set { value = Mathf.Max(value, 0); if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	// bottom-left, top-left, top-right, bottom-right in the widget's own space
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < 4; ++i) corners[i] = transform.TransformPoint(corners[i]);
			return corners;
		}
	}

	public virtual Material material
	{
		get { return mMaterial; }
		set { if (mMaterial != value) { RemoveFromPanel(); mMaterial = value; MarkAsChanged(); } }
	}

	public virtual Texture mainTexture
	{
		get { Material mat = material; return mat != null ? mat.mainTexture : null; }
		set { Material mat = material; if (mat != null) { mat.mainTexture = value; MarkAsChanged(); } }
	}

	public virtual Shader shader
	{
		get { Material mat = material; return mat != null ? mat.shader : null; }
		set { Material mat = material; if (mat != null) { mat.shader = value; MarkAsChanged(); } }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>
	/// This stub only rounds the local position; NGUI's version also resets the local scale to the
	/// sign of x and y and to 1 on z.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}

	public virtual void MarkAsChanged() { mChanged = true; }

	UIPanel CreatePanel()
	{
		if (panel == null && enabled && gameObject.activeInHierarchy)
		{
			panel = NGUITools.FindInParents<UIPanel>(gameObject);
			if (panel != null) panel.AddWidget(this);
		}
		return panel;
	}

	public void RemoveFromPanel()
	{
		if (panel != null) panel.RemoveWidget(this);
		panel = null;
		drawCall = null;
	}

	// runs the widget's fill when it changed; the geometry goes nowhere, as nothing is drawn
	public void UpdateGeometry()
	{
		if (!mChanged) return;
		mChanged = false;
		sVerts.Clear(); sUvs.Clear(); sCols.Clear();
		OnFill(sVerts, sUvs, sCols);
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	protected virtual void OnEnable()
	{
		mChanged = true;
		CreatePanel();
	}

	protected virtual void OnDisable() { RemoveFromPanel(); }

	// the anchor target's rectangle in this widget's parent space
	void TargetRect(Transform target, out Vector2 min, out Vector2 max)
	{
		UIWidget w = target.GetComponent<UIWidget>();
		Vector3[] corners = w != null ? w.worldCorners : new Vector3[] { target.position };
		Transform parent = transform.parent;
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		foreach (Vector3 c in corners)
		{
			Vector3 p = parent != null ? parent.InverseTransformPoint(c) : c;
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
			max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
		}
	}

	float Edge(AnchorPoint a, bool horizontal, float current)
	{
		if (a.target == null) return current;
		Vector2 min, max;
		TargetRect(a.target, out min, out max);
		return horizontal ? min.x + (max.x - min.x) * a.relative + a.absolute : min.y + (max.y - min.y) * a.relative + a.absolute;
	}

	protected override void OnAnchor()
	{
		Vector3 pos = transform.localPosition;
		Vector2 po = pivotOffset;
		float left = pos.x - po.x * mWidth, bottom = pos.y - po.y * mHeight;
		float l = Edge(leftAnchor, true, left), r = Edge(rightAnchor, true, left + mWidth);
		float b = Edge(bottomAnchor, false, bottom), t = Edge(topAnchor, false, bottom + mHeight);
		width = Mathf.RoundToInt(r - l);
		height = Mathf.RoundToInt(t - b);
		transform.localPosition = new Vector3(l + po.x * mWidth, b + po.y * mHeight, pos.z);
	}
}
