/*
 * Turns press and release events from a UIEventLuaTrigger into touch, click, long-press, drag and
 * hover notifications, each sent as a Lua UI script string, with touch and drag also sent to
 * observers. Awake hooks TouchBegin and TouchEnd onto the trigger. TouchBegin schedules
 * LongPressBegin. OnDrag starts a drag on the first move, gets each offset from a DragInfo
 * ray-plane projection and refreshes the hover set. TouchEnd closes long press and drag, decides
 * on a click, then resets. The static properties hold the touching instance, the dragging instance
 * and the hovered instances, and all instances share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LitUITouchLuaEvent : MonoBehaviour
{
    /// <summary>
    /// Delay before LongPressBegin fires; it is also the longest real-time hold that still counts
    /// as a click.
    /// </summary>
    public static readonly float MIN_STARTLONGPRESS_TIME = 0.2f;
    /// <summary>
    /// Screen-pixel limit for a click; TouchInfo compares it squared, so 10 becomes 100.
    /// </summary>
    public static readonly float MIN_DRAG_DISTANCE = 10;

    /// <summary>
    /// Replaced on each ComputeHover; Reset sends hover-out to every entry and empties it.
    /// </summary>
    public static List<LitUITouchLuaEvent> currentAllHoverIns { get; private set; }//当前盖在拖拽物上的事件组
    public static LitUITouchLuaEvent currentDraging { get; private set; }

    public static LitUITouchLuaEvent currentTouching { get; private set; } //当前处于点击拖放等状态的物体

    #region state
    public bool isTouching { get; private set; }
    public bool isLongPressing { get; private set; }
    public DragStatus dragStatus { get; private set; }
    #endregion

    #region info
    public TouchInfo touchInfo { get; private set; }
    private DragInfo dragInfo { get; set; }
    public Vector3 lastDragingOffset { get; private set; }
    #endregion

    [Serializable]
    public class TouchInfo
    {
        public TouchInfo(RaycastHit _hitInfo)
        {
            on = Input.mousePosition;
            at = Time.realtimeSinceStartup;
            hitInfo = _hitInfo;
        }

        public Vector3 on { get; private set; }
        public float at { get; private set; }
        /// <summary>
        /// Pressed at 3.00 s and read at 3.15 s gives 0.15, still under the 0.2 click limit.
        /// </summary>
        public float elapsed { get { return Time.realtimeSinceStartup - at; } }
        public Vector3 distance { get { return Input.mousePosition - on; } }
        public RaycastHit hitInfo { get; private set; }

        public bool DistanceLargerThan(float _distance)
        {
            // Squared comparison avoids a square root: a move of (6,8) gives 100, which is not
            // greater than 100, so it still counts as not moved.
            return distance.sqrMagnitude > _distance * _distance;
        }

        public bool TimeLongerThan(float _elapsed)
        {
            return elapsed > _elapsed;
        }

    }

    [Serializable]
    public class DragInfo
    {
        private Vector3 hitPoint = Vector3.zero;
        private Plane plane4RayTest;
        private Camera lookingCamera;

        private Vector3 lastHitPointOnPlane = Vector3.zero;

        public DragInfo(Camera _camera, Vector3 _hitPoint, Vector3 _normal) 
        {
            lookingCamera = _camera;
            hitPoint = _hitPoint;
            SetPlaneNormal(_normal);
            // Seeds the previous point so the first offset measures from where the mouse was when
            // the drag began; if the ray misses the plane it stays at zero.
            ComputeHitPointOnPlane(out lastHitPointOnPlane);
        }

        public void SetPlaneNormal(Vector3 normal)
        {
            plane4RayTest = new Plane(normal, hitPoint);
        }

        private bool ComputeHitPointOnPlane(out Vector3 hitPointOnPlane)
        {
            hitPointOnPlane = Vector3.zero;
            Ray r = lookingCamera.ScreenPointToRay(Input.mousePosition);
            float f;
            // Raycast fails when the ray is parallel to the plane or points away from it; the
            // caller then gets a zero offset and the stored point is kept.
            if (plane4RayTest.Raycast(r, out f))
            {
                hitPointOnPlane = r.GetPoint(f);
                return true;
            }
            return false;
        }
        
        public Vector3 ComputeOffset(Transform targetFor)
        {
            Vector3 current;
            Vector3 result = Vector3.zero;
            if (!ComputeHitPointOnPlane(out current))
            {
                return result;
            }

            result = current - lastHitPointOnPlane;
            // Storing the new point makes every call return a per-move delta rather than the total
            // since the drag began.
            lastHitPointOnPlane = current;//计算下一帧

            if (result.x != 0 || result.y != 0)
            {
                // Goes to local space, multiplies each axis by localScale, then returns to world
                // space. Local delta (1,0,0) with scale (2,1,1) becomes (2,0,0) before being
                // turned back. A move along z only skips this.
                result = targetFor.InverseTransformDirection(result);
                result.Scale(targetFor.localScale);
                result = targetFor.TransformDirection(result);
            }

            return result;
        }

    }

    public Camera lookingCamera { get; private set; }

    public string touchMessage;
    public string clickMessage;
    public string longPressMessage;
    public string dragMesssage;
    public string hoverInMessage;
    public string hoverOutMessage;

    /// <summary>
    /// Read by LongPressBegin: when false, a long press that comes due during a drag is dropped and
    /// not retried.
    /// </summary>
    public bool enableLongPressOnDraging=true;
    /// <summary>
    /// Read by OnDrag: when false, drag input is ignored once a long press has begun.
    /// </summary>
    public bool enableDragOnLongPressing = true;

    public MonoMessageObserver touchMessageOb = new MonoMessageObserver();
    public MonoMessageObserver dragMesssageOb;


    public enum CardDragMode
    {
        Parallel2Card,
        Parallel2Screen,
    }
    /// <summary>
    /// Picks the drag plane normal in DragBegin.
    /// </summary>
    public CardDragMode _cardDragMode = CardDragMode.Parallel2Screen;

    public enum DragStatus
    {
        Normal,
        BeginDrag,
        Draging,
    }




    /// <summary>
    /// Registers TouchBegin and TouchEnd on the trigger's press and release lists. The Equals scan
    /// keeps a delegate from being added twice when one is already there.
    /// </summary>
    void Awake() 
    {
        var t = gameObject.GetComponent<UIEventLuaTrigger>();
        if (t == null)
        {
            t = gameObject.AddComponent<UIEventLuaTrigger>();
        }
        EventDelegate del = new EventDelegate(TouchBegin);
        bool hasEvent = false;
        foreach (var d in t.onPressEvent)
        {
            if (d.Equals(del)) 
            {
                hasEvent = true; break;
            }
        }
        if (!hasEvent)
        {
            t.onPressEvent.Add(del);
        }

        del = new EventDelegate(TouchEnd);
        hasEvent = false;
        foreach (var d in t.onReleaseEvent)
        {
            if (d.Equals(del))
            {
                hasEvent = true; break;
            }
        }
        if (!hasEvent)
        {
            t.onReleaseEvent.Add(del);
        }

    }

    /// <summary>
    /// Polls UIUtility.GetCamera once per frame until it returns a camera; until then lookingCamera
    /// is null.
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            var cam = UIUtility.GetCamera();
            lookingCamera = cam;
            if (cam != null)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Cancels a pending long press and clears touch, drag and hover state. isTouching and
    /// currentTouching are left to TouchEnd.
    /// </summary>
    protected virtual void Reset() 
    {
        if (IsInvoking("LongPressBegin")) 
        {
            CancelInvoke("LongPressBegin");
        }

        touchInfo = null;
        isLongPressing = false;
        dragInfo = null;
        dragStatus = DragStatus.Normal;
        lastDragingOffset = Vector3.zero;
        if (currentAllHoverIns != null) { currentAllHoverIns.ForEach((e) => { e.EmitHoverOut(); }); currentAllHoverIns.Clear(); }
        currentDraging = null;
    }

    /// <summary>
    /// True when any collider under the mouse ray carries this very component instance, not just
    /// another of the same type.
    /// </summary>
    public bool isMouseOverIn
    {
        get
        {
            var r = lookingCamera.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(r.origin, r.direction);
            RaycastHit[] hits = Physics.RaycastAll(r);
            LitUITouchLuaEvent l = null;
            foreach (var h in hits)
            {
                var e = h.collider.GetComponent<LitUITouchLuaEvent>();
                l = e;
                if (e != null && l.GetInstanceID() == GetInstanceID()) { return true; }
            }
            return false;
        }
    }

    /// <summary>
    /// Fills the list with every component under the mouse, skipping except, which is the dragged
    /// object itself.
    /// </summary>
    private void CatchAllHoverIn(List<LitUITouchLuaEvent> hoverIns, LitUITouchLuaEvent except = null)
    {
        var r = lookingCamera.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(r.origin, r.direction);
        RaycastHit[] hits = Physics.RaycastAll(r);
        LitUITouchLuaEvent l = null;
        hoverIns.Clear();
        foreach (var h in hits)
        {
            if ((l = h.collider.GetComponent<LitUITouchLuaEvent>()) != null)
            {
                if (except == null || except.GetInstanceID() != l.GetInstanceID())
                {
                    hoverIns.Add(l);
                }
            }
        }
    }

    protected virtual void TouchBegin() 
    {
        // Clears what a previous touch left before recording the new one; UICamera.lastHit
        // supplies the point the drag plane passes through.
        Reset();

        touchInfo = new TouchInfo(UICamera.lastHit);

        currentTouching = this;
        isTouching = true;
        EmitTouch();
        // The long press fires only if no Reset cancels it within the delay.
        Invoke("LongPressBegin", MIN_STARTLONGPRESS_TIME);   
    }

    protected virtual void TouchEnd() 
    {
        // A release with no matching press is ignored.
        if (!isTouching) { return; }

        if (isLongPressing) 
        {
            LongPressEnd();
        }

        bool wasDraging = dragStatus != DragStatus.Normal;
        if (wasDraging)
        {
            DragEnd();
        }

        // A click needs no long press and no drag, and a hold of at most 10 px and 0.2 s;
        // releasing after 0.15 s with a 5 px move emits a click.
        if (touchInfo != null
            && !isLongPressing 
            && !wasDraging 
            && !touchInfo.DistanceLargerThan(MIN_DRAG_DISTANCE) 
            && !touchInfo.TimeLongerThan(MIN_STARTLONGPRESS_TIME))
        {
            EmitClick();
        }

        if (isTouching)
        {
            currentTouching = null;
            isTouching = false;
            // Emitted after isTouching is cleared, so listeners can tell release from press by
            // reading isTouching.
            EmitTouch();
        }
        Reset();
    }

    protected virtual void LongPressBegin() 
    {
        if (!enableLongPressOnDraging && dragStatus != DragStatus.Normal) { return; }
        isLongPressing = true;
        EmitLongPress();
    }

    protected virtual void LongPressEnd() 
    {
        isLongPressing = false;
        EmitLongPress();
    }

    protected virtual void DragBegin() 
    {
        // Parallel2Card uses the object's back vector, Parallel2Screen the camera's, giving a
        // plane facing the viewer. Both pass through the pressed point.
        Vector3 mapPlaneNormal = Vector3.back;
        if (_cardDragMode == CardDragMode.Parallel2Card)
        {
            mapPlaneNormal = transform.rotation * Vector3.back;
        }
        else
        {
            mapPlaneNormal = lookingCamera.transform.rotation * Vector3.back;
        }
        dragInfo = new DragInfo(lookingCamera, touchInfo.hitInfo.point, mapPlaneNormal);

        dragStatus = DragStatus.BeginDrag;

        currentDraging = this;
        EmitDrag();
    }

    protected virtual void Drag(Vector3 offset) 
    {
        lastDragingOffset = offset;
        // Set on every move, including the first, so BeginDrag is visible only during DragBegin's
        // own emit.
        dragStatus = DragStatus.Draging;
        EmitDrag();
    }

    protected virtual void DragEnd() 
    {
        dragStatus = DragStatus.Normal;
        lastDragingOffset = Vector3.zero;

        currentDraging = null;

        EmitDrag();
    }

    /// <summary>
    /// The delta argument is unused; the offset comes from the DragInfo projection instead.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (!isTouching) { return; }
        if (!enableDragOnLongPressing && isLongPressing) { return; }

        if (dragStatus == DragStatus.Normal) 
        {
            DragBegin();
        }

        Vector3 offset = dragInfo.ComputeOffset(transform);
        Drag(offset);

        ComputeHover();
    }

    /// <summary>
    /// Compares the new hover set with the old one: old {A,B} and new {B,C} send hover-out to A and
    /// hover-in to C, while B gets nothing.
    /// </summary>
    void ComputeHover()
    {
        var hoverIns = new List<LitUITouchLuaEvent>();
        CatchAllHoverIn(hoverIns, this);
        if (currentAllHoverIns == null)
        {
            // The first call has no earlier set, so everything under the mouse gets hover-in.
            currentAllHoverIns = hoverIns;
            hoverIns.ForEach((e) => { e.EmitHoverIn(); });
            return;
        }
        if (hoverIns.Count == 0)
        {
            currentAllHoverIns.ForEach((e) => { e.EmitHoverOut(); });
        }
        else
        {
            currentAllHoverIns.ForEach((e) => {
                if (hoverIns.IndexOf(e) < 0)
                {
                    e.EmitHoverOut();
                }
            });
            hoverIns.ForEach((e) => {
                if (currentAllHoverIns.IndexOf(e) < 0) 
                { 
                    e.EmitHoverIn(); 
                }
            });
        }
        currentAllHoverIns = hoverIns;
    }

    protected virtual void EmitTouch() 
    {
        Send(touchMessage);
        touchMessageOb.Emit(this);
    }

    protected virtual void EmitLongPress() 
    {
        Send(longPressMessage);
    }

    protected virtual void EmitClick() 
    {
        Send(clickMessage);
    }

    protected virtual void EmitDrag() 
    {
        Send(dragMesssage);
        dragMesssageOb.Emit(this);
    }

    protected virtual void EmitHoverIn()
    {
        Send(hoverInMessage);
    }

    protected virtual void EmitHoverOut()
    {
        Send(hoverOutMessage);
    }

    /// <summary>
    /// Null or empty script strings are skipped; others run through LuaSystem with this gameObject.
    /// </summary>
    public void Send(string lua)
    {
        if (string.IsNullOrEmpty(lua)) { return; }
        LuaSystem.Instance().RunUIScript(lua, gameObject);
    }
}
