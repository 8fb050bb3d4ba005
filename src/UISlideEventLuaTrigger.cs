/*
 * Detects one straight swipe on tiggerObj and runs the matching Lua UI script for left, right, up
 * or down. Awake attaches a UIEventTrigger to tiggerObj. On press it stores the mouse position; on
 * release it compares that with the current position, then clears it. A swipe counts as horizontal
 * or vertical only when it lies close enough to that axis.
 */
using UnityEngine;



[AddComponentMenu("NGUI/Interaction/UISlideEventLuaTrigger")]
public class UISlideEventLuaTrigger : MonoBehaviour {

    /// <summary>
    /// 本身
    /// </summary>
    public GameObject tiggerObj;			

    /// <summary>
    /// Lua回调
    /// </summary>
    public string OnLuaSildeLeft;
    public string OnLuaSildeRight;
    public string OnLuaSildeUp;
    public string OnLuaSildeDown;              

    private Vector3 pressedPos = Vector3.zero;


    void Awake()
    {
        if (tiggerObj != null)
        {
            // The trigger is attached only if at least one callback name is non-null.
            if (OnLuaSildeLeft != null || OnLuaSildeRight != null || OnLuaSildeUp != null || OnLuaSildeDown != null)
            {
                UIEventTrigger uiEventTrigger = tiggerObj.gameObject.AddComponent<UIEventTrigger>();
                uiEventTrigger.onPress.Add(new EventDelegate(delegate() {
                    OnSlidePress();
                }));
                uiEventTrigger.onRelease.Add(new EventDelegate(delegate() {
                    OnSlideRelease();
                }));
            }
        }
    }

    private void OnSlidePress()
    {
        pressedPos = Input.mousePosition;
    }

    private void OnSlideRelease()
    {
        // A zero pressedPos means no recorded press, so a release without a press, or a press
        // exactly at the screen origin, does nothing.
        if (pressedPos != Vector3.zero)
        {
            Vector3 xDir;
            Vector3 yDir;           
            Vector3 curDir;
            float xDot;	
            float yDot;

            xDir = new Vector3((Input.mousePosition.x > pressedPos.x) ? 1.0f : -1.0f, 0, 0); 
            yDir = new Vector3(0, (Input.mousePosition.y > pressedPos.y) ? 1.0f : -1.0f, 0);          
            curDir = (Input.mousePosition - pressedPos).normalized;

            // Each dot is the absolute cosine between the swipe and an axis. Example: from
            // (100,100) to (300,150) the direction is about (0.97, 0.24), so xDot 0.97 exceeds 0.7
            // and Right is chosen. Near 45 degrees both exceed 0.7 and horizontal wins; a
            // zero-length swipe gives 0 and runs nothing.
            xDot = Mathf.Abs(Vector3.Dot(xDir, curDir));
            yDot = Mathf.Abs(Vector3.Dot(yDir, curDir));

            if (xDot > 0.7)
            {
                if (Input.mousePosition.x > pressedPos.x)
                {
                    if (OnLuaSildeRight != null)
                    {
                        // The script receives this component's GameObject, not tiggerObj.
                        LuaSystem.Instance().RunUIScript(OnLuaSildeRight, this.gameObject);
                    }
                    
                }
                else
                {
                    if(OnLuaSildeLeft != null)
                    {
                        LuaSystem.Instance().RunUIScript(OnLuaSildeLeft, this.gameObject);
                    }                   
                }
            }
            else if (yDot > 0.7)
            {
                if (Input.mousePosition.y > pressedPos.y)
                {
                    if (OnLuaSildeUp != null)
                    {
                        LuaSystem.Instance().RunUIScript(OnLuaSildeUp, this.gameObject);
                    }
                }
                else
                {
                    if(OnLuaSildeDown != null)
                    {
                        LuaSystem.Instance().RunUIScript(OnLuaSildeDown, this.gameObject);
                    }
                }
            }
        }
        pressedPos = Vector3.zero;
    }

}
