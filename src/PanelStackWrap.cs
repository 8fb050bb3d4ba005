/*
 * Exposes the static PanelStack API to Lua under the global name PanelStack. Every method and the
 * Count field call static members of PanelStack, so no callback reads a self object. Arguments
 * start at stack index 1, and scripts call them with dot syntax, such as
 * PanelStack.CloseTopPanel(). Push and pop take a PanelLogic and two booleans, while the Ex
 * variants pick a C# overload by argument count. New always raises an error, and Count has no
 * setter, so it is read-only from Lua.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PanelStackWrap
{
    public PanelStackWrap() {
    }    
    private static Type classType = typeof(PanelStack);

    public static void Register(IntPtr L) {
        LuaMethod[] regs = new LuaMethod[]
    {
        new LuaMethod("Clear", Clear),
        new LuaMethod("PushPanel", PushPanel),
        new LuaMethod("PopPanel", PopPanel),
        new LuaMethod("PushPanelEx", PushPanelEx),
        new LuaMethod("PopPanelEx", PopPanelEx),
        new LuaMethod("CloseTopPanel", CloseTopPanel),
        new LuaMethod("ShowPanelWhenRemind", ShowPanelWhenRemind),
        new LuaMethod("HidePanelWhenRemind", HidePanelWhenRemind),
        new LuaMethod("New", _CreatePanelStack),
        new LuaMethod("GetClassType", GetClassType),
        new LuaMethod("__eq", Lua_Eq),
    };

        LuaField[] fields = new LuaField[]
    {
        new LuaField("Count", get_Count, null),
    };

        LuaScriptMgr.RegisterLib(L, "PanelStack", typeof(PanelStack), regs, fields, typeof(MonoBehaviour));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreatePanelStack(IntPtr L) {
        LuaDLL.luaL_error(L, "PanelStack class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Count(IntPtr L) {
        // Count is static, so the value is the same whichever PanelStack object, if any, the
        // script reads it through.
        LuaScriptMgr.Push(L, PanelStack.Count);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Clear(IntPtr L) {
        // Zero arguments are required, so PanelStack:Clear() with colon syntax would pass the
        // table as an argument and fail the check.
        LuaScriptMgr.CheckArgsCount(L, 0);
        PanelStack.Clear();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PushPanel(IntPtr L) {
        // Takes exactly three arguments in order: the PanelLogic at 1, then two booleans at 2 and
        // 3, forwarded unchanged as the second and third parameters.
        LuaScriptMgr.CheckArgsCount(L, 3);
        PanelLogic arg0 = (PanelLogic)LuaScriptMgr.GetUnityObject(L, 1, typeof(PanelLogic));
        bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
        bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
        PanelStack.PushPanel(arg0, arg1, arg2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PopPanel(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 3);
        PanelLogic arg0 = (PanelLogic)LuaScriptMgr.GetUnityObject(L, 1, typeof(PanelLogic));
        bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
        bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
        PanelStack.PopPanel(arg0, arg1, arg2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PushPanelEx(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);
            
        // The argument count picks the overload. PanelStack.PushPanelEx(panel, true) has count 2
        // and calls the two-parameter form, PanelStack.PushPanelEx(panel, true, false) has count 3
        // and calls the three-parameter form, and any other count raises the invalid-arguments
        // error.
        if (count == 2) {
            PanelLogic arg0 = (PanelLogic)LuaScriptMgr.GetUnityObject(L, 1, typeof(PanelLogic));
            bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
            PanelStack.PushPanelEx(arg0, arg1);
            return 0;
        }
        else if (count == 3) {
            PanelLogic arg0 = (PanelLogic)LuaScriptMgr.GetUnityObject(L, 1, typeof(PanelLogic));
            bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
            bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
            PanelStack.PushPanelEx(arg0, arg1, arg2);
            return 0;
        }
        else {
            LuaDLL.luaL_error(L, "invalid arguments to method: PanelStack.PushPanelEx");
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PopPanelEx(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);
            
        // Same dispatch as PushPanelEx: two arguments reach the two-parameter PopPanelEx, and
        // three reach the three-parameter one.
        if (count == 2) {
            PanelLogic arg0 = (PanelLogic)LuaScriptMgr.GetUnityObject(L, 1, typeof(PanelLogic));
            bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
            PanelStack.PopPanelEx(arg0, arg1);
            return 0;
        }
        else if (count == 3) {
            PanelLogic arg0 = (PanelLogic)LuaScriptMgr.GetUnityObject(L, 1, typeof(PanelLogic));
            bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
            bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
            PanelStack.PopPanelEx(arg0, arg1, arg2);
            return 0;
        }
        else {
            LuaDLL.luaL_error(L, "invalid arguments to method: PanelStack.PopPanelEx");
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CloseTopPanel(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 0);
        PanelStack.CloseTopPanel();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ShowPanelWhenRemind(IntPtr L) {
        // Takes no arguments and only forwards to the static PanelStack method, where any state
        // change happens.
        LuaScriptMgr.CheckArgsCount(L, 0);
        PanelStack.ShowPanelWhenRemind();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int HidePanelWhenRemind(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 0);
        PanelStack.HidePanelWhenRemind();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Operands that are not a UnityEngine.Object turn into null through as before Unity's ==
        // operator compares them.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
