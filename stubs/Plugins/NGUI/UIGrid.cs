// Stands in for NGUI's UIGrid, UITable and UICenterOnChild: lay out the children in local positions, and centre a scroll
// view on a child.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	// cells per line; 0: one line
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : MonoBehaviour
{
	// cells per row; 0: one row
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// each column is as wide as its widest child, each row as high as its highest, children's widgets decide their size
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		int count = children.Count, cols = columns > 0 ? columns : Mathf.Max(count, 1);
		Vector3[] mins = new Vector3[count], maxs = new Vector3[count];
		float[] widths = new float[cols], heights = new float[(count + cols - 1) / cols + 1];
		for (int i = 0; i < count; ++i)
		{
			NGUITools.CalculateBounds(children[i], children[i], out mins[i], out maxs[i]);
			widths[i % cols] = Mathf.Max(widths[i % cols], maxs[i].x - mins[i].x);
			heights[i / cols] = Mathf.Max(heights[i / cols], maxs[i].y - mins[i].y);
		}
		float x = 0f, y = 0f;
		for (int i = 0; i < count; ++i)
		{
			int col = i % cols;
			if (col == 0 && i > 0)
			{
				x = 0f;
				y -= heights[i / cols - 1] + padding.y * 2f;
			}
			Vector3 pos = children[i].localPosition;
			children[i].localPosition = new Vector3(x + padding.x - mins[i].x, y - padding.y - maxs[i].y, pos.z);
			x += widths[col] + padding.x * 2f;
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	// moves the scroll view above so that the target sits in the middle of its view
	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (target == null || scrollView == null || scrollView.panel == null) return;
		Transform panelTransform = scrollView.panel.transform;
		Vector4 clip = scrollView.panel.finalClipRegion;
		Vector3 offset = panelTransform.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
		if (!scrollView.canMoveHorizontally) offset.x = 0f;
		if (!scrollView.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		scrollView.MoveRelative(-offset);
	}
}
