/*
 * Draws a full-screen mask with rectangular holes. Each window is a rectangle given by its
 * screen-pixel centre and size. Every fill cuts the screen into a grid along all window edges and
 * emits a quad for each cell outside every window. The same quads are copied into a trigger
 * MeshCollider, so input is caught over the mask but not over the holes. Windows come from a
 * BoxCollider, a widget or raw numbers, and the returned index is the window's list position for
 * RemoveWindow.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScreenMask
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/ScreenMask")]
public class UIScreenMask : UITexture
{
    private int mScreenWidth;
    private int mScreenHeight;
    private Mesh mMesh = null;

	public List<Rect> mWindows = new List<Rect>();
	private List<Rect> mTargetWindows = new List<Rect>();
	/// <summary>
	/// Widget colour with alpha scaled by the panel's alpha, premultiplied when the material
	/// expects it.
	/// </summary>
	private Color32 mColor
	{
		get
		{
			Color c = color;
			c.a *= panel.alpha;
			return premultipliedAlpha ? NGUITools.ApplyPMA(c) : c;
		}
	}

	private float screenScale
	{
		get
		{
			return 1.0f / UIUtility.screenScale;
		}
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		UpdateMesh(verts,uvs,cols);
	}

	public int AddWindow(BoxCollider collider)
	{
        if (UIUtility.GetCamera() != null)
        {
            // The collider centre goes to world space through the parent's transform and then to
            // screen pixels; its size is taken as is and truncated to ints. Returns -1 when there
            // is no UI camera.
            var localPosition = collider.transform.localPosition + collider.center;
            var worldPosition = collider.transform.parent.TransformPoint(localPosition);
            var screenPosition = UIUtility.GetCamera().WorldToScreenPoint(worldPosition);
            return AddWindow((int)screenPosition.x, (int)screenPosition.y, (int)collider.size.x, (int)collider.size.y);
        }
        else
            return -1;
	}

    public int AddWindow(UIWidget w)
    {
        if (UIUtility.GetCamera() != null)
        {
            var screenPosition = UIUtility.GetCamera().WorldToScreenPoint(w.transform.position);
            // UpdateMesh treats x and y as the window centre, so the widget's transform position
            // is taken as its centre.
            return AddWindow((int)screenPosition.x, (int)screenPosition.y, w.width, w.height);
        }
        else
            return -1;
    }

    public int AddWindow(int x, int y, int w, int h)
    {
        Rect r = new Rect(x, y, w, h);
        mWindows.Add(r);
        MarkAsChanged();
        return mWindows.Count - 1;
    }

	public void RemoveWindow(int index)
	{
		// Windows after index move down by one, so indices returned earlier for them shift.
		mWindows.RemoveAt(index);
		MarkAsChanged();
	}

	public void ClearWindow()
	{
		mWindows.Clear();
		mTargetWindows.Clear();
		MarkAsChanged();
	}

	protected void OnDestroy()
	{
		Object.DestroyImmediate(mMesh);
	}

	private void UpdateMesh(BetterList<Vector3> verts,BetterList<Vector2> uvs,BetterList<Color32> cols)
	{
		// The widget is scaled by the inverse of UIUtility.screenScale, and window sizes are
		// multiplied by UIUtility.screenScale below.
		this.transform.localScale = new Vector3(screenScale, screenScale, 1);

		mScreenWidth = Screen.width;
		mScreenHeight = Screen.height;

		this.width = mScreenWidth;
		this.height = mScreenHeight;


		Vector3 vCenter = new Vector3(mScreenWidth / 2, mScreenHeight / 2, 0);

		if (UIUtility.GetCamera() != null)
		{
			// vCenter is the widget's screen position; cx and cy below shift every vertex by its
			// offset from the screen centre, which is zero when the widget sits at the centre.
			vCenter = UIUtility.GetCamera().WorldToScreenPoint(this.transform.position);
		}

		List<float> linesX = new List<float>();
		List<float> linesY = new List<float>();
		linesX.Add(-(float)mScreenWidth / 2f);
		linesX.Add(mScreenWidth / 2f);
		linesY.Add(-(float)mScreenHeight / 2f);
		linesY.Add(mScreenHeight / 2f);
		mTargetWindows.Clear();
		float temp = 1.0f / (this.screenScale);
		foreach(Rect r in mWindows)
		{
			Rect target = new Rect(r);
			target.width *= temp;
			target.height *= temp;
            // Turns the screen-pixel centre into the lower-left corner in screen-centred
            // coordinates. Example: on 1920x1080 a 200x100 window at (960,540) gets x = 960 - 960
            // - 100 = -100 and y = -50, spanning -100..100 and -50..50.
            target.x = target.x - mScreenWidth/2 - target.width / 2;
            target.y = target.y - mScreenHeight/2 - target.height / 2;
            mTargetWindows.Add(target);
		}
		foreach(Rect r in mTargetWindows)
		{
			linesX.Add((float)r.xMin);
			linesX.Add((float)r.xMax);
			linesY.Add((float)r.yMin);
			linesY.Add((float)r.yMax);
		}
		linesX.Sort(delegate (float f,float s){return f.CompareTo(s);});
		linesY.Sort(delegate (float f, float s) { return f.CompareTo(s); });
		// In that example, x lines -960, -100, 100, 960 and y lines -540, -50, 50, 540 give 9
		// cells; the middle one is the window, so 8 quads are emitted. Every window edge is a grid
		// line, so each cell lies wholly inside or outside each window, and overlapping windows
		// leave their union open.
		for (int i = 0;i<linesY.Count-1;++i)
		{
			for(int j = 0;j<linesX.Count-1;++j)
			{
                AddQuad(ref verts, ref uvs, ref cols, linesX[j], linesX[j + 1], linesY[i], linesY[i + 1], vCenter.x - mScreenWidth / 2, mScreenHeight / 2 - vCenter.y);
			}
		}

		CreateMeshCollide(verts);
	}
	private void AddQuad(ref BetterList<Vector3> verts, ref BetterList<Vector2> uvs, ref BetterList<Color32> cols, float xMin,float xMax ,float yMin,float yMax ,float cx,float cy)
	{
		if (!IsWindow(xMin,xMax,yMin,yMax))
		{
			verts.Add(new Vector3(xMax-cx,yMax+cy, 0.0f));
			verts.Add(new Vector3(xMax-cx,yMin+cy, 0.0f));
			verts.Add(new Vector3(xMin-cx,yMin+cy, 0.0f));
			verts.Add(new Vector3(xMin-cx,yMax+cy, 0.0f));
            // UVs map the screen span onto 0..1, so the texture stretches over the whole screen.
            uvs.Add(new Vector2((xMax - cx) / (mScreenWidth) + 0.5f, (yMax + cy) / (mScreenHeight) + 0.5f));
            uvs.Add(new Vector2((xMax - cx) / (mScreenWidth) + 0.5f, (yMin + cy) / (mScreenHeight) + 0.5f));
            uvs.Add(new Vector2((xMin - cx) / (mScreenWidth) + 0.5f, (yMin + cy) / (mScreenHeight) + 0.5f));
            uvs.Add(new Vector2((xMin - cx) / (mScreenWidth) + 0.5f, (yMax + cy) / (mScreenHeight) + 0.5f));
			cols.Add (mColor);
			cols.Add (mColor);
			cols.Add (mColor);
			cols.Add (mColor);
		}
	}

	private bool IsContain(float f , float s ,float e)
	{
		return (f >= s&&f <= e);
	}

	private bool IsWindow(float xMin, float xMax, float yMin, float yMax)
	{
		foreach(Rect r in mTargetWindows)
		{
			// Bounds are inclusive, so a cell matching a window's edges exactly counts as inside.
			if (IsContain(xMin, r.xMin, r.xMax) && IsContain(xMax, r.xMin, r.xMax) && IsContain(yMin, r.yMin, r.yMax) && IsContain(yMax, r.yMin, r.yMax))
			{
				return true;
			}
		}
		return false;
	}

	private void CreateMeshCollide(BetterList<Vector3> verts)
	{
		int vct = verts.size;

		Vector3[] _verts = new Vector3[vct];

		for (int i = 0; i < vct; ++i)
		{
			// Collider vertices are the drawn vertices shifted by -0.5 in x and +0.5 in y.
			_verts[i] = new Vector3(verts[i].x - 0.5f, verts[i].y + 0.5f, verts[i].z);
		}

		// Four vertices and six indices per quad, so vct / 2 * 3 equals vct / 4 * 6.
		int _trgCt = ( vct >> 1 ) * 3;

		int[] _tris = new int[_trgCt];

		int _ctr = 0;
		for (int i = 0; i < vct; i += 4)
		{
			// Triangles (i, i+1, i+2) and (i+2, i+3, i) cover each quad.
			_tris[_ctr++] = i;
			_tris[_ctr++] = i + 1;
			_tris[_ctr++] = i + 2;
			_tris[_ctr++] = i + 2;
			_tris[_ctr++] = i + 3;
			_tris[_ctr++] = i;
		}

		if (mMesh == null)
		{
			mMesh = new Mesh();
			mMesh.hideFlags = HideFlags.DontSave;
			mMesh.MarkDynamic();
		}

		mMesh.Clear();

		mMesh.vertices = _verts;
		mMesh.triangles = _tris;

		mMesh.RecalculateBounds();

		MeshCollider mc = this.gameObject.GetComponent<MeshCollider>();
		// The collider is rebuilt on every fill so it uses the new mesh; it is a trigger and
		// follows the component's enabled state.
		if (mc != null) DestroyImmediate(mc);
		mc = this.gameObject.AddComponent<MeshCollider>();
		mc.isTrigger = true;
		mc.sharedMesh = mMesh;
        mc.enabled = this.enabled;
	}


    public bool isEnabled
    {
        get { return this.enabled;  }
        set
        {
            // Keeps the collider's enabled state in step with the component's.
            if(this.enabled != value)
            {
                this.enabled = value;
                MeshCollider mc = this.gameObject.GetComponent<MeshCollider>();
                if (mc != null) mc.enabled = this.enabled;
            }
        }
    }
}
