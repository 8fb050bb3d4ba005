/*
 * Exposes PassiveSpellFilter, a MonoBehaviour, to Lua under the global name PassiveSpellFilter. It
 * binds one method, ClearUnusable, plus the entries array field, class-type lookup and equality.
 * Each callback pulls its arguments from the Lua stack, calls the C# member of the same name and
 * returns the number of values it pushed. New always raises an error.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class PassiveSpellFilterWrap
{
    public PassiveSpellFilterWrap() {
    }    
    private static Type classType = typeof(PassiveSpellFilter);

    public static void Register(IntPtr L) {
        LuaMethod[] regs = new LuaMethod[]
    {
        new LuaMethod("ClearUnusable", ClearUnusable),
        new LuaMethod("New", _CreatePassiveSpellFilter),
        new LuaMethod("GetClassType", GetClassType),
        new LuaMethod("__eq", Lua_Eq),
    };

        LuaField[] fields = new LuaField[]
    {
        new LuaField("entries", get_entries, set_entries),
    };

        LuaScriptMgr.RegisterLib(L, "PassiveSpellFilter", typeof(PassiveSpellFilter), regs, fields, typeof(MonoBehaviour));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreatePassiveSpellFilter(IntPtr L) {
        LuaDLL.luaL_error(L, "PassiveSpellFilter class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_entries(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilter obj = (PassiveSpellFilter)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name entries");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index entries on a nil value");
            }
        }

        // entries goes to Lua as an array of PassiveSpellFilterEntry, whose own members are bound
        // by PassiveSpellFilterEntryWrap.
        LuaScriptMgr.PushArray(L, obj.entries);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_entries(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilter obj = (PassiveSpellFilter)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name entries");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index entries on a nil value");
            }
        }

        // The value at index 3 must convert to a PassiveSpellFilterEntry array, and the field is
        // assigned the result as a whole, not merged.
        obj.entries = LuaScriptMgr.GetArrayObject<PassiveSpellFilterEntry>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearUnusable(IntPtr L) {
        // Expects self at index 1 and a Dictionary<int,int> at index 2, fetched with GetNetObject
        // as a wrapped .NET object, so the call is filter:ClearUnusable(dict).
        LuaScriptMgr.CheckArgsCount(L, 2);
        PassiveSpellFilter obj = (PassiveSpellFilter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PassiveSpellFilter");
        Dictionary<int, int> arg0 = (Dictionary<int,int>)LuaScriptMgr.GetNetObject(L, 2, typeof(Dictionary<int,int>));
        obj.ClearUnusable(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Same comparison as the other wrappers: both sides are taken as UnityEngine.Object and
        // compared with Unity's == operator.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
