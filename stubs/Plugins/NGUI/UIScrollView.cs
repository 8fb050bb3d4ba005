// Stands in for NGUI's UIScrollView and UIDragScrollView: content under a clipping panel that drags and moves by shifting
// the panel's transform against its clip offset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragFinished;

	UIPanel mPanel;
	bool mDragged;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// the content moves by the given amount, the clipped view stays where it is
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		if (panel != null) panel.clipOffset = panel.clipOffset - (Vector2)relative;
	}

	// 0 shows the left or top edge of the content, 1 the right or bottom edge
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		Vector3 min, max;
		if (!NGUITools.CalculateBounds(transform, transform, out min, out max)) return;
		Vector4 clip = panel.finalClipRegion;
		float viewLeft = clip.x - clip.z * 0.5f, viewTop = clip.y + clip.w * 0.5f;
		Vector3 shift = Vector3.zero;
		if (canMoveHorizontally) shift.x = min.x + (max.x - min.x - clip.z) * x - viewLeft;
		if (canMoveVertically) shift.y = max.y - (max.y - min.y - clip.w) * y - viewTop;
		MoveRelative(-shift);
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	public void Press(bool pressed)
	{
		if (pressed) mDragged = false;
		else if (mDragged && onDragFinished != null) onDragFinished();
	}

	// moves the content along with the pointer
	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adjustment = root != null ? root.pixelSizeAdjustment : 1f;
		Vector3 move = new Vector3(canMoveHorizontally ? delta.x * adjustment : 0f, canMoveVertically ? delta.y * adjustment : 0f, 0f);
		if (move.x == 0f && move.y == 0f) return;
		mDragged = true;
		MoveRelative(move);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void OnPress(bool pressed) { if (scrollView != null && enabled) scrollView.Press(pressed); }

	void OnDrag(Vector2 delta) { if (scrollView != null && enabled) scrollView.Drag(delta); }
}
