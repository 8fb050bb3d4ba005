/*
 * A drop slot for FlingCard. Hover changes run NGUI EventDelegate lists and an optional
 * UIEventLuaTrigger script. Placement is decided by a C# delegate, or else by a Lua function.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlingCardTrigger : MonoBehaviour
{
    public static FlingCardTrigger currentTrigger;
    public List<EventDelegate> onHoverIn = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    public System.Func<FlingCard, FlingCardTrigger, bool> funcPlaceTo;
    public LuaInterface.LuaFunction luaPlaceTo;

    public void HoverIn()
    {
        // currentTrigger is set only while the handlers run, so they can tell which slot fired.
        currentTrigger = this;

        EventDelegate.Execute(onHoverIn);
        var evLua = gameObject.GetComponent<UIEventLuaTrigger>();
        if (evLua != null) LuaSystem.Instance().RunUIScript(evLua.onHoverOver, gameObject);

        currentTrigger = null;
    }

    public void HoverOut()
    {
        currentTrigger = this;

        EventDelegate.Execute(onHoverOut);
        var evLua = gameObject.GetComponent<UIEventLuaTrigger>();
        if (evLua != null) LuaSystem.Instance().RunUIScript(evLua.onHoverOut, gameObject);

        currentTrigger = null;
    }

    public bool TryPlaceTo(FlingCard flingCard)
    {
        if( funcPlaceTo != null ) return funcPlaceTo( flingCard, this );
        // The Lua function's first return value is cast to bool. With neither callback set,
        // placement fails.
        if( luaPlaceTo != null ) return (bool)luaPlaceTo.Call( flingCard, this )[0];
        return false;
    }
}
