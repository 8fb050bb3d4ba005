/*
 * Counts finished taps of the first touch and, once there are more than CRITIC_TOUCHCOUNT of them,
 * asks Lua to run "GuideBreak" and starts counting again; enabling the component resets the count.
 */
using UnityEngine;

public class BreakGuide : MonoBehaviour
{
    static int CRITIC_TOUCHCOUNT = 5;
    private int nTouchCount = 0;

    void Update()
    {
        int nTouches = Input.touchCount;
        if (nTouches > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                this.nTouchCount++;

                // With the limit of 5, the call fires on the sixth ended touch.
                if (this.nTouchCount > BreakGuide.CRITIC_TOUCHCOUNT)
                {
                    LuaSystem.Instance().CacheCall("GuideBreak");
                    this.nTouchCount = 0;
                }
            }
        }
    }

    void OnEnable()
    {
        this.nTouchCount = 0;
    }

    void OnDisable()
    {
        
    }
} 
