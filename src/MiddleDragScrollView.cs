/*
 * Turns dragging of an item into scrolling of the enclosing MiddleScrollView. Start finds that
 * view and listens to the item's LitUITouchLuaEvent or LitUITouchEvent with the card-parallel drag
 * plane, and disables itself if either is missing. Each press re-arms a one-time direction check.
 * The first nonzero drag offset then decides, through the delegate or the axis flags, whether this
 * gesture scrolls. On release Stretch runs if a drag direction has been recorded.
 */
using UnityEngine;
using System;

public class MiddleDragScrollView : MonoBehaviour
{
    public MiddleScrollView scrollView;
    public bool normalDisable = false;
    public bool horizontal4DragOnly = false;
    public bool vertical4DragOnly = false;

    /// <summary>
    /// Receives the first nonzero drag offset and returns whether the gesture may scroll; it takes
    /// priority over both axis flags.
    /// </summary>
    public Func<Vector3,bool> FuncSetDragEnableByDirect;

    LitUITouchLuaEvent touchLuaEvent;
    LitUITouchEvent touchEvent;

    Vector3 lastDragDirection = Vector3.zero;

    bool _enableDrag = true;

    /// <summary>
    /// Stays true until a rule has judged the first nonzero offset of the current press.
    /// </summary>
    bool __checkFlag;

    /// <summary>
    /// Copies the direction delegate to another instance and returns that instance.
    /// </summary>
    public MiddleDragScrollView OnClone(MiddleDragScrollView newer)
    {
        newer.FuncSetDragEnableByDirect = this.FuncSetDragEnableByDirect;
        return newer;
    }
    void Start()
    {
        if ((scrollView = NGUITools.FindInParents<MiddleScrollView>(transform)) == null) { enabled = false; return; }

        if ((touchLuaEvent = GetComponent<LitUITouchLuaEvent>()) != null)
        {
            touchLuaEvent._cardDragMode = LitUITouchLuaEvent.CardDragMode.Parallel2Card;
            touchLuaEvent.touchMessageOb.Regist(this, "OnItemTouch");
            touchLuaEvent.dragMesssageOb.Regist(this, "OnItemDrag");
        }
        else if ((touchEvent = GetComponent<LitUITouchEvent>()) != null)
        {
            touchEvent._cardDragMode = LitUITouchEvent.CardDragMode.Parallel2Card;
            touchEvent.touchMessage.Regist(this, "OnItemTouch");
            touchEvent.dragMesssage.Regist(this, "OnItemDrag");
        }
        else
        {
            enabled = false; return;
        }
    }

    void OnItemTouch(LitUITouchLuaEvent e) 
    {
        if (!enabled) { return; }
        if (!e.isTouching)
        {
            if (lastDragDirection.sqrMagnitude != 0) 
            {
                scrollView.Stretch();
            }
        }
        else {
            _enableDrag = true;
            __checkFlag = true;
        }
    }

    void OnItemDrag(LitUITouchLuaEvent e) 
    {
        // Zero offsets, such as when the ray misses the drag plane, are ignored so they do not use
        // up the direction check.
        if (!enabled || e.lastDragingOffset.sqrMagnitude == 0) { return; }
        if (__checkFlag)
        {
            if (FuncSetDragEnableByDirect != null)
            {
                _enableDrag = FuncSetDragEnableByDirect(e.lastDragingOffset);
                __checkFlag = false;
            }
            else if (horizontal4DragOnly)
            {
                // Offset (3,2) allows the scroll; (2,3) blocks the whole gesture until the next
                // press.
                _enableDrag = Mathf.Abs(e.lastDragingOffset.x) > Mathf.Abs(e.lastDragingOffset.y);
                __checkFlag = false;
            }
            else if (vertical4DragOnly)
            {
                _enableDrag = Mathf.Abs(e.lastDragingOffset.y) > Mathf.Abs(e.lastDragingOffset.x);
                __checkFlag = false;
            }
            else
            {
                // With no rule set, the check stays armed and every move scrolls.
                __checkFlag = true;
                _enableDrag = true;
            }
        }
        
        if (!_enableDrag) { return; }

        lastDragDirection = e.lastDragingOffset;
        scrollView.ScrollItem(e.lastDragingOffset, true, true);
    }
}
