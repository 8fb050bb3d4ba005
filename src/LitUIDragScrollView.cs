/*
 * Lets a list item drag its parent LitUIScrollView. Start hooks the item's touch and drag messages
 * from LitUITouchLuaEvent if present, otherwise from LitUITouchEvent. On each touch-down, the
 * first nonzero drag decides whether this gesture may scroll, by a direction callback or a
 * horizontal or vertical ratio test. Releasing within 0.1 s of the last drag starts a 16-frame
 * coast in Update, and a list scrolled past its edge is pulled back with Stretch.
 */
using UnityEngine;

public class LitUIDragScrollView : MonoBehaviour
{
    public LitUIScrollView scrollView;          // 要拖拽的UISCollView
    public System.Func<UnityEngine.Vector3, bool> FuncSetDragEnableByDirect;       // 拖拽方向

	public bool normalDisable;					// 可设置方向后自动不可设置时disable掉脚本，脚本用到了Update
    public bool horizontal4DragOnly;
    public bool vertical4DragOnly;
    private Vector3 lastDragDirection = Vector3.zero;
    private bool _enableDrag = true;

    private LitUITouchLuaEvent touchLuaEvent;          // Lua触摸事件
    private LitUITouchEvent touchEvent;                // 手脚本触摸事件

    private float lastDragStamp = 0;
    private float rate = 0;     // 阀值，由快变慢 来实现无摩擦力阻尼运动(匀减速)
    private bool __checkFlag = false;

    /// <summary>
    /// Copies only the direction callback; all other settings on newer stay as they are.
    /// </summary>
    public LitUIDragScrollView OnClone( LitUIDragScrollView newer )
    {
        newer.FuncSetDragEnableByDirect = this.FuncSetDragEnableByDirect;
        return newer;
    }

    void Start ()
    {
        // NGUI设置好的属性
        if( ( scrollView = NGUITools.FindInParents<LitUIScrollView>(transform) ) == null )
        {
            // Without a LitUIScrollView above it, the component turns itself off and never
            // scrolls.
            enabled = false;
            return;
        }

        if ((touchLuaEvent = GetComponent<LitUITouchLuaEvent>()) != null)         // 检测是否有LitUITouchLuaEvent组件
        {
            // 给Lua触摸配置属性
            touchLuaEvent._cardDragMode = LitUITouchLuaEvent.CardDragMode.Parallel2Card;
            touchLuaEvent.touchMessageOb.Regist(this, "OnItemTouch");
            touchLuaEvent.dragMesssageOb.Regist(this, "OnItemDrag");
        }
        else if ((touchEvent = GetComponent<LitUITouchEvent>()) != null)          // 检测LitUITouchEvent组件
        {
            // 给手脚本配置属性
            touchEvent._cardDragMode = LitUITouchEvent.CardDragMode.Parallel2Card;
            touchEvent.touchMessage.Regist(this, "OnItemTouch");
            touchEvent.dragMesssage.Regist(this, "OnItemDrag");
        }
        else	// 什么触摸组件都没有，悲剧
        {
            enabled = false;
            return;	
        }
    }

    void Update()
    {
        // rate counts frames, not time. t = (16 - rate)/16 goes 1/16, 2/16 up to 1 over 16 frames,
        // so each step shrinks from about 15/16 of the last drag offset down to zero.
        if (rate != 0)
        {  // 时间段内匀减速
            rate--;
            scrollView.ScrollItem(Vector3.Slerp(lastDragDirection, Vector3.zero, (16 - rate) / 16));

            if ( rate == 0 )
            {
                // After the last coast frame, an overscrolled list is pulled back, and
                // normalDisable turns the script off.
                if ( scrollView.isScrollOut ) scrollView.Stretch();
				if ( normalDisable )
				{
					enabled = false;	
				}
            }
        }
    }

    private void OnItemTouch(LitUITouchEvent e)
    {
        if (enabled == false) return;

        if (e.isTouching == false)
        {
            // A coast needs a drag under 0.1 s ago, a nonzero last offset and the list inside its
            // bounds. Otherwise an overscrolled list is pulled back.
            if (Time.realtimeSinceStartup - lastDragStamp < 0.1f && lastDragDirection.sqrMagnitude != 0 && !scrollView.isScrollOut)   // 最后一次拖拽保持惯性滑动
            {   // 赋值，控制靠近card匀减速滑动
                rate = 16;
            }
            else if (scrollView.isScrollOut)            // 是否反弹回滑动边界
            {
                scrollView.Stretch();
            }
        }
        else
        {
            // Touching down stops any coast and re-arms the direction check for the new gesture.
            rate = 0;
            _enableDrag = true;
            __checkFlag = true;     // 触摸在屏幕上刷新拖拽状态
        }
    }

    // message for LitUITouchEvent
    private void OnItemDrag(LitUITouchEvent e)
    {
        if( enabled == false || e.lastDragingOffset.sqrMagnitude == 0 ) return;

        if (__checkFlag)    // 校验拖拽方向，拖拽到另外一个card的时候触摸重新开始，刷新拖拽方向
        {
            if (FuncSetDragEnableByDirect != null)
            {
				_enableDrag = FuncSetDragEnableByDirect(e.lastDragingOffset);
                __checkFlag = false;
            }
            else
            {
                if (horizontal4DragOnly)
                {
                    // Horizontal only when |y|/|x| < 0.1: offset (10, 0.5) gives 0.05 and passes,
                    // while (10, 2) gives 0.2 and blocks the whole gesture. A purely vertical
                    // offset fails the x != 0 test.
                    _enableDrag = Mathf.Abs(e.lastDragingOffset.x) != 0 && ( Mathf.Abs(e.lastDragingOffset.y) / Mathf.Abs(e.lastDragingOffset.x) < 0.1f );   // 只允许水平
                    __checkFlag = false;
                }
                else if (vertical4DragOnly)
                {
                    _enableDrag = Mathf.Abs(e.lastDragingOffset.y) != 0 && ( Mathf.Abs(e.lastDragingOffset.x) / Mathf.Abs(e.lastDragingOffset.y) < 0.1f );         // 只允许垂直
                    __checkFlag = false;
                }
                else
                {
                    // With no direction rule, the check stays armed and every drag is allowed.
                    this.__checkFlag = true;
                    _enableDrag = true;
                }
            }
        }

        // Blocked drags leave lastDragDirection and lastDragStamp as they were.
        if (!_enableDrag || !scrollView.enableDrag ) return;

        lastDragDirection = e.lastDragingOffset;
        scrollView.ScrollItem(e.lastDragingOffset);

        lastDragStamp = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Same flow as the LitUITouchEvent overload, for LitUITouchLuaEvent.
    /// </summary>
    private void OnItemTouch(LitUITouchLuaEvent e)
    {
        if (enabled == false) return;
        
        if (e.isTouching == false)
        {
            if (Time.realtimeSinceStartup - lastDragStamp < 0.1f && lastDragDirection.sqrMagnitude != 0 && !scrollView.isScrollOut)   // 最后一次拖拽保持惯性滑动
            {   // 赋值，控制靠近card匀减速滑动
                rate = 16;
            }
            else if (scrollView.isScrollOut)            // 是否反弹回滑动边界
            {
                scrollView.Stretch();
            }
        }
        else
        {
            rate = 0;
            _enableDrag = true;
            __checkFlag = true;     // 触摸在屏幕上刷新拖拽状态
        }
    }

    private void OnItemDrag(LitUITouchLuaEvent e)
    {
        if( enabled == false || e.lastDragingOffset.sqrMagnitude == 0 ) return;

        if (__checkFlag)    // 校验拖拽方向，拖拽到另外一个card的时候触摸重新开始，刷新拖拽方向
        {
            if (FuncSetDragEnableByDirect != null)
            {
                _enableDrag = FuncSetDragEnableByDirect(e.lastDragingOffset);
                __checkFlag = false;
            }
            else
            {
                if (horizontal4DragOnly)
                {
                    // This path uses a looser 0.5 ratio: (10, 4) gives 0.4 and passes.
                    _enableDrag = Mathf.Abs(e.lastDragingOffset.x) != 0 && ( Mathf.Abs(e.lastDragingOffset.y) / Mathf.Abs(e.lastDragingOffset.x) < 0.5f );   // 只允许水平
                    __checkFlag = false;
                }
                else if (vertical4DragOnly)
                {
                    _enableDrag = Mathf.Abs(e.lastDragingOffset.y) != 0 && ( Mathf.Abs(e.lastDragingOffset.x) / Mathf.Abs(e.lastDragingOffset.y) < 0.5f );         // 只允许垂直
                    __checkFlag = false;
                }
                else
                {
                    this.__checkFlag = true;
                    _enableDrag = true;
                }
            }
        }

        if (!_enableDrag || !scrollView.enableDrag ) return;

        lastDragDirection = e.lastDragingOffset;
        scrollView.ScrollItem(e.lastDragingOffset);

        lastDragStamp = Time.realtimeSinceStartup;
    }

}
