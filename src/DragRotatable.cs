/*
 * Rotates a target object while a drag is reported to this component. Horizontal mouse movement
 * turns the target about Y, and vertical movement can optionally turn it about X. The target can
 * also snap back to its starting rotation when the drag ends.
 */
using UnityEngine;

/// <summary>
/// 名称：DragRotatable
/// 描述：物体拖拽旋转。
/// </summary>
public class DragRotatable : MonoBehaviour {

	public float speed = 1f;
	public bool EnableX = true;
	public bool EnableY = false;
	public bool AuotReset = false;
	public GameObject TargetObj;

	//可选参数，如该参数不为空则拖拽区域为该组件影响区域，否则为整个物体
	public UIWidget ScreenTarget;

	private Transform TargetTransform;
	private Quaternion OriginalRot;

	void Start () {

		//检查碰撞盒
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		if (bc == null) {
			// NGUI's event system raycasts against colliders, so a BoxCollider is added when none
			// exists.
			gameObject.AddComponent<BoxCollider>();
		}

	}

	/// <summary>
	///OnDrag事件
	/// </summary>
	public void OnDrag(Vector2 delta) {
		if (TargetObj == null || TargetObj.transform == null)
			return;
		// The target transform and its rotation are cached on the first drag, so Reset has nothing
		// to restore before any drag has happened.
		if (TargetTransform == null) {
			TargetTransform = TargetObj.transform;
			OriginalRot = TargetTransform.localRotation;
		}
		if (EnableX) {
			TargetTransform.Rotate(new Vector3(0, -Input.GetAxis("Mouse X"), 0) * speed);
		}
		if (EnableY) {
			TargetTransform.Rotate(new Vector3(Input.GetAxis("Mouse Y"), 0, 0) * speed);
		}

	}

	/// <summary>
	///OnDragEnd事件
	/// </summary>
	public void OnDragEnd() {
		if (AuotReset) {
			this.Reset();
		}
	}

	public void Reset() {
		if (TargetTransform == null)
			return;
		TargetTransform.localRotation = OriginalRot;
	}

	/*point-checking*/
	public bool IsInRect()
	{
		if (ScreenTarget == null)
			return true;
		if (UICamera.hoveredObject != ScreenTarget.gameObject)
			return false;
		//矩形位置
		Vector3[] rect = ScreenTarget.worldCorners;

		Camera uiCamera = UIUtility.GetCamera();
		// NGUI orders worldCorners bottom-left, top-left, top-right, bottom-right. Corners 0 and 2
		// therefore give the screen-space bounds that the mouse position is tested against.
		Vector3 p1 = uiCamera.WorldToScreenPoint(rect[0]);
		Vector3 p2 = uiCamera.WorldToScreenPoint(rect[2]);
		if (Input.mousePosition.x >= p1.x
			&& Input.mousePosition.x <= p2.x
			&& Input.mousePosition.y >= p1.y
			&& Input.mousePosition.y <= p2.y)
		{
			return true;
		}
		return false;
	}
}
