/*
 * Turns NGUI press and release events and OnDrag messages on this object into touch, click, long
 * press, drag and hover notifications sent through MonoMessageObserver lists. A press records a
 * TouchInfo and schedules a long press after 0.4 seconds. Drags project the pointer onto a plane
 * through the touch point to produce offsets, and a release ends whatever is active and emits a
 * click only for a short press that barely moved. The touching instance, dragging instance and
 * hover set are static and shared by every instance; subscribers tell begin from end by reading
 * isTouching, isLongPressing or dragStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LitUITouchEvent : MonoBehaviour {
	[System.Serializable]
	public class TouchInfo {
		public TouchInfo(RaycastHit _hitInfo) {
			on = Input.mousePosition ;
			at = Time.realtimeSinceStartup ;
			hitInfo = _hitInfo ;
		}

		public Vector3 on { get ; private set ; }
		public float at { get ; private set ; }

		public float elapsed { get { return Time.realtimeSinceStartup - at ; } }
		public Vector3 distance { get { return Input.mousePosition - this.on ; } }

		public RaycastHit hitInfo { get ; private set ; }

		/// <summary>
		/// Compares squared lengths, so a 10 pixel threshold is checked against 100.
		/// </summary>
		public bool DistanceLargerThan(float _distance) {
			return distance.sqrMagnitude > _distance * _distance ; 
		}
		public bool TimeLongerThan(float _elapsed) {
			return elapsed > _elapsed ;
		}
	}
	
	[System.Serializable]
	public class DragInfo {
		public DragInfo(Camera _camera, Vector3 _hitPoint, Vector3 _normal) {
			lookingCamera = _camera ;
			hitPoint = _hitPoint ;
			// hitPoint must be set before the plane is built, since the plane passes through it;
			// the starting point is then sampled so the first offset is measured from the press.
			this.SetPlaneNormal(_normal) ;
			
			ComputeHitPointOnPlane(out lastHitPointOnPlane) ;
		}
		
		public void SetPlaneNormal(Vector3 normal) {
			plane4RayTest = new Plane(normal, hitPoint);
		}
		
		private bool ComputeHitPointOnPlane(out Vector3 hitPointOnPlane) {
			hitPointOnPlane = Vector3.zero ;
			Ray screenTouch = lookingCamera.ScreenPointToRay(Input.mousePosition) ;
			float distance = 0.0f ;
			if (plane4RayTest.Raycast(screenTouch, out distance)) {
				hitPointOnPlane = screenTouch.GetPoint(distance) ;
				return true ;
			}
			return false ;
		}
		
		/// <summary>
		/// When the ray misses the plane, zero is returned and the last point is kept. Otherwise
		/// the offset is taken into the target's local space, multiplied by its localScale and
		/// turned back, so a scale of 2 on x doubles the local x part; offsets with no x or y part
		/// skip this.
		/// </summary>
		public Vector3 ComputeOffset(Transform targetFor) {
			Vector3 newHitPointOnPlane ;
			Vector3 hitPointOffset = Vector3.zero ;
			
			if (!ComputeHitPointOnPlane(out newHitPointOnPlane)) {
				return hitPointOffset;
			}
			
			hitPointOffset = (newHitPointOnPlane - lastHitPointOnPlane) ;
			lastHitPointOnPlane = newHitPointOnPlane ;
			
			if (hitPointOffset.x != 0.0f || hitPointOffset.y != 0.0f) {
				hitPointOffset = targetFor.InverseTransformDirection(hitPointOffset);
				hitPointOffset.Scale(targetFor.localScale);
				hitPointOffset = targetFor.TransformDirection(hitPointOffset);
			}
			
			return hitPointOffset;
		}
		
		private Plane plane4RayTest;
		private Camera lookingCamera ;
		private Vector3 hitPoint = Vector3.zero ;
		private Vector3 lastHitPointOnPlane = Vector3.zero;
	}
	
	public enum CardDragMode {
		Parallel2Card = 0,
		Parallel2Screen = 1,
	}

	public enum DragStatus {
		Normal = 0,

		BeginDrag = 1,
		Draging = 2
	}

	/// <summary>
	/// Presses held longer than 0.4 seconds become long presses and cannot click; pointer moves
	/// over 10 pixels also block the click.
	/// </summary>
	public static readonly float MIN_STARTLONGPRESS_TIME = 0.4f ;
	public static readonly float MIN_DRAG_DISTANCE = 10.0f ;

	/// <summary>
	/// Shared by all instances: the other touch objects the pointer is over during the current
	/// drag.
	/// </summary>
	public static List<LitUITouchEvent> currentAllHoverIns { get ; private set ; }
	public static LitUITouchEvent currentDraging { get ; private set ; }
	public static LitUITouchEvent currentTouching { get ; private set ; }

	public bool isTouching { get ; private set ; }
	public bool isLongPressing { get ; private set ;}
	public DragStatus dragStatus { get ; private set ; }
	public TouchInfo touchInfo { get ; private set ; }

	public bool enableLongPressOnDraging = true ;
	public bool enableDragOnLongPressing = true ;

	public MonoMessageObserver touchMessage = new MonoMessageObserver() ;
	public MonoMessageObserver clickMessage = new MonoMessageObserver() ;
	public MonoMessageObserver longPressMessage = new MonoMessageObserver() ;
	public MonoMessageObserver dragMesssage = new MonoMessageObserver() ;
	public MonoMessageObserver hoverInMessage = new MonoMessageObserver() ;
	public MonoMessageObserver hoverOutMessage = new MonoMessageObserver() ;
	
	private DragInfo dragInfo{ get ; set ; }
	public Vector3 lastDragingOffset { get ; private set ; }

	public void ClearMessage () {
		touchMessage.Clear () ;
		clickMessage.Clear () ;
		longPressMessage.Clear () ;
		hoverInMessage.Clear () ;
		hoverOutMessage.Clear () ;
		dragMesssage.Clear () ;
	}

	public Camera lookingCamera { get ; private set ; }
	public CardDragMode _cardDragMode = CardDragMode.Parallel2Screen;

	/// <summary>
	/// Reuses or adds an NGUI UIEventTrigger and hooks press to TouchBegin and release to TouchEnd.
	/// </summary>
	void Awake() {
		UIEventTrigger triger ;
		if ((triger = this.gameObject.GetComponent<UIEventTrigger>()) == null) {
			triger = this.gameObject.AddComponent<UIEventTrigger>() ;
		}
		triger.onPress.Add (new EventDelegate(TouchBegin)) ;
		triger.onRelease.Add (new EventDelegate(TouchEnd)) ;
	}

	/// <summary>
	/// Polls once per frame until UIUtility.GetCamera gives a camera; lookingCamera stays null
	/// until then.
	/// </summary>
	IEnumerator Start () {
		while (true) {
			Camera camera = UIUtility.GetCamera () ;
			lookingCamera = camera ;
			if (camera != null) {
				break ;
			}
			yield return null ;
		}
	}

	void Update () {

	}

	/// <summary>
	/// Cancels a pending long press, drops touch and drag state, and emits hover out to every
	/// object in the shared hover list before clearing it; isTouching is left as it is.
	/// </summary>
	protected virtual void Reset() {
		if (IsInvoking("LongPressBegin")) {
			CancelInvoke ("LongPressBegin") ;
		}
	
		touchInfo = null ;
		isLongPressing = false ;

		dragInfo = null ;
		dragStatus = DragStatus.Normal ;
		lastDragingOffset = Vector3.zero ;

		if (currentAllHoverIns != null) {
			currentAllHoverIns.ForEach((LitUITouchEvent e) => {
				e.EmitHoverOut() ;
			}) ;
			currentAllHoverIns.Clear() ;
		}
		currentDraging = null ;
	}

	/// <summary>
	/// True when any collider under the pointer carries this very component, checked by instance
	/// ID.
	/// </summary>
	public bool isMouseOverIn { 
		get {
			Ray over = this.lookingCamera.ScreenPointToRay(Input.mousePosition) ;
			//next for debug
			Debug.DrawRay(over.origin, over.direction) ;

			RaycastHit[] hits = Physics.RaycastAll (over) ;
			LitUITouchEvent compare = null ;
			foreach (RaycastHit hit in hits) {
				LitUITouchEvent com = hit.collider.GetComponent<LitUITouchEvent>() ;
				compare = com ;
				if (com != null && compare.GetInstanceID() == this.GetInstanceID()) {
					return true ;
				}
			}

			return false ;
		}
	}
	//catch all hover in without except one
	private void CatchAllHoverIn (List<LitUITouchEvent> hoverIns, LitUITouchEvent except = null) {
		// Rebuilds hoverIns from scratch with every touch component hit by a ray through the
		// pointer, skipping except.
		Ray over = this.lookingCamera.ScreenPointToRay(Input.mousePosition) ;
		//debug code
		Debug.DrawRay(over.origin, over.direction) ;
		RaycastHit[] hits = Physics.RaycastAll (over) ;
		LitUITouchEvent compare = null ;
		hoverIns.Clear() ;
		foreach (RaycastHit hit in hits) {
			if ((compare = hit.collider.GetComponent<LitUITouchEvent>()) != null) {
				if (except == null || except.GetInstanceID() != compare.GetInstanceID()) {
					hoverIns.Add(compare);
				}
			}
		}
	}

	/// <summary>
	/// Reset runs first so a new press inherits nothing from the previous one; the touch message
	/// goes out with isTouching already true.
	/// </summary>
	protected virtual void TouchBegin () {
		Reset() ;

		touchInfo = new TouchInfo (UICamera.lastHit); 

		currentTouching = this ;
		isTouching = true ;
		EmitTouch () ;

		this.Invoke("LongPressBegin", MIN_STARTLONGPRESS_TIME) ;
	}

	/// <summary>
	/// Long press and drag are ended first, so their end messages go out before the click and the
	/// final touch message.
	/// </summary>
	protected virtual void TouchEnd () {
		if (!isTouching) {
			return ;
		}
		
		if (isLongPressing) {
			LongPressEnd() ;
		}

		bool wasDraging = dragStatus != DragStatus.Normal ;
		if (wasDraging) {
			DragEnd() ;
		}
		
		// LongPressEnd has already cleared isLongPressing, so the 0.4 second time check is what
		// keeps a long press from also clicking.
		if (touchInfo != null
		    && !isLongPressing && !wasDraging
		    && !touchInfo.DistanceLargerThan(MIN_DRAG_DISTANCE)
		    && !touchInfo.TimeLongerThan(MIN_STARTLONGPRESS_TIME)) {
			EmitClick();
		}

		if (isTouching) {
			currentTouching = null ;
			isTouching = false ;
			EmitTouch () ;
		}

		Reset () ;
	}

	/// <summary>
	/// Runs 0.4 seconds after the press unless cancelled; skipped while dragging when
	/// enableLongPressOnDraging is off.
	/// </summary>
	protected virtual void LongPressBegin () {
		if (!enableLongPressOnDraging && dragStatus != DragStatus.Normal) {
			return ;
		}
		isLongPressing = true ;
		EmitLongPress() ;
	}

	protected virtual void LongPressEnd () {
		isLongPressing = false ;
		EmitLongPress() ;
	}

	/// <summary>
	/// The drag plane faces along the card's back direction in Parallel2Card mode or the camera's
	/// otherwise, and passes through the point hit at press.
	/// </summary>
	protected virtual void DragBegin () {
		//initial the draging
		Vector3 normal = Vector3.back ;
		
		if (_cardDragMode == CardDragMode.Parallel2Card) {
			normal = this.transform.rotation * Vector3.back;
		} else {
			normal = this.lookingCamera.transform.rotation * Vector3.back;
		}

		dragInfo = new DragInfo (lookingCamera, touchInfo.hitInfo.point, normal);

		dragStatus = DragStatus.BeginDrag ;

		currentDraging = this ;

		EmitDrag() ;
	}

	protected virtual void Drag (Vector3 offset) {
		lastDragingOffset = offset ;

		dragStatus = DragStatus.Draging ;
		EmitDrag() ;
	}

	protected virtual void DragEnd () {
		dragStatus = DragStatus.Normal ;
		lastDragingOffset = Vector3.zero ;
		currentDraging = null ;
		
		EmitDrag() ;
	}

	/// <summary>
	/// The first drag message starts the drag, so subscribers see BeginDrag and then Draging in the
	/// same call; ignored when not touching or, with enableDragOnLongPressing off, during a long
	/// press.
	/// </summary>
	private void OnDrag(Vector2 delta) {
		if (!isTouching) {
			return ;
		}
		if (!enableDragOnLongPressing && isLongPressing) {
			return ;
		}

		if (dragStatus == DragStatus.Normal) {
			DragBegin () ;
		} 

		Vector3 offset = dragInfo.ComputeOffset(this.transform) ;

		Drag (offset) ;

		ComputeHover() ;
	}

	/// <summary>
	/// Compares the pointer's current hover set with the shared one: objects that left get hover
	/// out and new ones get hover in, or every current one gets hover in when the old set is empty.
	/// This object is excluded, and the new list then replaces the shared one.
	/// </summary>
	private void ComputeHover() {
		List<LitUITouchEvent> hoverIns = new List<LitUITouchEvent>() ;
		this.CatchAllHoverIn(hoverIns, this) ;

		if (currentAllHoverIns == null) {
			currentAllHoverIns = new List<LitUITouchEvent>() ;
		}

		if (currentAllHoverIns.Count == 0) {
			hoverIns.ForEach((LitUITouchEvent e) => {
				e.EmitHoverIn() ;
			}) ;
		} else {
			currentAllHoverIns.ForEach((LitUITouchEvent e) => {
				if (hoverIns.IndexOf(e) < 0) {
					e.EmitHoverOut() ;
				}
			}) ;

			hoverIns.ForEach((LitUITouchEvent e) => {
				if (currentAllHoverIns.IndexOf(e) < 0) {
					e.EmitHoverIn() ;
				}
			}) ;
		}
		
		currentAllHoverIns = hoverIns ;
	}

	protected virtual void EmitTouch () {
		touchMessage.Emit(this) ;
	}

	protected virtual void EmitLongPress () {
		longPressMessage.Emit(this) ;
	}

	protected virtual void EmitClick () {
		clickMessage.Emit(this);
	}

	protected virtual void EmitDrag () {
		dragMesssage.Emit(this) ;
	}
	
	protected virtual void EmitHoverIn () {
		hoverInMessage.Emit(this) ;
	}
	
	protected virtual void EmitHoverOut () {
		hoverOutMessage.Emit(this) ;
	}
}
