// Stands in for NGUI's UICamera: turns the mouse into NGUI's messages (OnPress, OnClick, OnDrag, OnDragOver, OnDragEnd,
// OnTooltip) sent to the collider under the pointer, with the project's static uicamera and its isEnableUpdate switch.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject pressed;
		internal bool dragStarted;
		internal bool tooltipShown;
		internal float pressTime;
	}

	static List<UICamera> list = new List<UICamera>();
	static MouseOrTouch sMouse = new MouseOrTouch();

	// the camera of the UI
	public static Camera uicamera;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;

	public LayerMask eventReceiverMask = -1;
	public float mouseDragThreshold = 4f;
	public float tooltipDelay = 1f;
	// false stops this camera from handling input
	public bool isEnableUpdate = true;

	Camera mCam;

	void Awake()
	{
		mCam = GetComponent<Camera>();
		if (uicamera == null) uicamera = mCam;
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void OnDestroy()
	{
		if (uicamera == mCam) uicamera = null;
	}

	// finds the collider under the screen position; hoveredObject and lastHit tell which
	public static bool Raycast(Vector3 inPos)
	{
		foreach (UICamera cam in list)
		{
			if (cam.mCam == null || !cam.mCam.enabled) continue;
			RaycastHit hit;
			if (Physics.Raycast(cam.mCam.ScreenPointToRay(inPos), out hit, Mathf.Infinity, cam.mCam.cullingMask & cam.eventReceiverMask))
			{
				lastHit = hit;
				hoveredObject = hit.collider.gameObject;
				return true;
			}
		}
		hoveredObject = null;
		return false;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		// one pointer: the first camera handles it
		if (!isEnableUpdate || mCam == null || list.Count == 0 || list[0] != this) return;
		MouseOrTouch t = sMouse;
		Vector2 pos = Input.mousePosition;
		t.delta = pos - t.pos;
		t.pos = pos;
		lastTouchPosition = pos;
		currentCamera = mCam;
		Raycast(pos);
		currentTouch = t;

		if (Input.GetMouseButtonDown(0))
		{
			t.delta = t.totalDelta = Vector2.zero;
			t.pressed = hoveredObject;
			t.dragStarted = t.tooltipShown = false;
			t.pressTime = Time.unscaledTime;
			Notify(t.pressed, "OnPress", true);
		}
		else if (Input.GetMouseButton(0) && t.pressed != null)
		{
			if (t.delta.sqrMagnitude > 0f)
			{
				t.totalDelta += t.delta;
				if (t.totalDelta.magnitude > mouseDragThreshold) t.dragStarted = true;
				if (t.dragStarted)
				{
					Notify(t.pressed, "OnDrag", t.delta);
					Notify(hoveredObject, "OnDragOver", t.pressed);
				}
			}
			else if (!t.dragStarted && !t.tooltipShown && Time.unscaledTime - t.pressTime > tooltipDelay)
			{
				t.tooltipShown = true;
				Notify(t.pressed, "OnTooltip", true);
			}
		}

		if (Input.GetMouseButtonUp(0) && t.pressed != null)
		{
			GameObject pressed = t.pressed;
			t.pressed = null;
			if (t.tooltipShown) Notify(pressed, "OnTooltip", false);
			Notify(pressed, "OnPress", false);
			if (t.dragStarted) Notify(pressed, "OnDragEnd", null);
			else if (pressed == hoveredObject) Notify(pressed, "OnClick", null);
		}
		currentTouch = null;
	}
}
