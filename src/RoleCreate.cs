/*
 * Turns a role-selection carousel by perAngle per horizontal swipe and tracks the selected slot as
 * an index that wraps. When the tween finishes, it calls the Lua function named by luaFunction
 * with the 1-based slot. Input is ignored while a turn is playing.
 */
using UnityEngine;

public class RoleCreate : MonoBehaviour {
    private Vector3 lastPos;
    bool bMouseDown;
    private int clickMask = 0;
    public TweenRotation tweener;
    public static float perAngle = 120f;
    public static string luaFunction;
    private int curIndex;
    private bool bPlaying;
    protected void Awake()
    {
        curIndex = 0;
        bPlaying = false;
        // The finish handler unlocks input, then notifies Lua with curIndex + 1, so slot 0 is
        // reported as 1.
        tweener.onFinished.Add(new EventDelegate(delegate()
        {
            bPlaying = false;
            if (!string.IsNullOrEmpty(luaFunction))
            {
                LuaSystem.Instance().CacheCall(luaFunction, curIndex + 1);
            }
        }));
    }
    
    void Update()
    { 
        if(bPlaying)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Input.mousePosition;
            bMouseDown = true;
        }
        if (bMouseDown && Input.GetMouseButton(0))
        {
            Vector3 diff = Input.mousePosition - lastPos;
            // A drag counts as a swipe only after it moves more than deltaX (150) pixels
            // horizontally.
            if (Mathf.Abs(diff.x) < deltaX)
            {
                return;
            }
            bMouseDown = false;
            // Snapping to the previous target first makes the new tween start from where the last
            // one ended.
            tweener.value = Quaternion.Euler(tweener.to);
            tweener.from = tweener.to;
            // A leftward drag adds +perAngle about y and steps the index down; a rightward drag
            // does the reverse.
            tweener.to = tweener.from + (diff.x < 0 ? new Vector3(0, perAngle, 0) : new Vector3(0, -perAngle, 0));
            if(diff.x < 0)
            {
                curIndex --;
            }
            else
            {
                curIndex ++;
            }
            // With perAngle 120 there are 3 slots; stepping down from 0 gives -1 % 3 = -1, which
            // is corrected to 3 + -1 = 2.
            int num = (int)(360 / perAngle);
            curIndex = curIndex % num;
            if(curIndex < 0)
            {
                curIndex = num + curIndex;
            }
            bPlaying = true;
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }
    
    private void OnPress()
    {
        if (Camera.main == null)
            return;

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit ahit;
        if (Physics.Raycast(ray, out ahit, 200f, clickMask))
        {
            bMouseDown = true;
        }
    }

    private float deltaX = 150f;
}
