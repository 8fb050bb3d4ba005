/*
 * Exposes PassiveSpellBase to Lua. Register builds the method and field tables and hands them to
 * LuaScriptMgr.RegisterLib under the global name PassiveSpellBase, with SpellBase as the base
 * type. Every other static method is a Lua C callback: it reads its arguments off the Lua stack
 * and returns how many results it pushed. The field accessors share one pattern: unwrap the object
 * at stack index 1, raise a Lua error if it is missing, then read or write the field. New always
 * fails, so scripts cannot create instances through this binding.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PassiveSpellBaseWrap
{
    public PassiveSpellBaseWrap() {
    }    
    /// <summary>
    /// Cached once for the type and returned by GetClassType, so scripts can get the System.Type
    /// object.
    /// </summary>
    private static Type classType = typeof(PassiveSpellBase);

    /// <summary>
    /// Must run against a live Lua state before any script uses the name PassiveSpellBase. The
    /// strings in regs and fields are the exact keys scripts see, and __eq becomes the equality
    /// metamethod, so renaming an entry breaks every script that uses it.
    /// </summary>
    public static void Register(IntPtr L) {
        LuaMethod[] regs = new LuaMethod[]
    {
        new LuaMethod("MulOnApply", MulOnApply),
        new LuaMethod("MulOnUnApply", MulOnUnApply),
        new LuaMethod("New", _CreatePassiveSpellBase),
        new LuaMethod("GetClassType", GetClassType),
        new LuaMethod("__eq", Lua_Eq),
    };

        LuaField[] fields = new LuaField[]
    {
        new LuaField("enablePassiveSpell", get_enablePassiveSpell, set_enablePassiveSpell),
        new LuaField("condition", get_condition, set_condition),
    };

        LuaScriptMgr.RegisterLib(L, "PassiveSpellBase", typeof(PassiveSpellBase), regs, fields, typeof(SpellBase));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreatePassiveSpellBase(IntPtr L) {
        LuaDLL.luaL_error(L, "PassiveSpellBase class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_enablePassiveSpell(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellBase obj = (PassiveSpellBase)o;

        // A missing object is reported as an unknown member when index 1 holds a table, and as
        // indexing nil otherwise. luaL_error does not return, so the push below runs only with a
        // real object.
        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name enablePassiveSpell");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index enablePassiveSpell on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.enablePassiveSpell);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_condition(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellBase obj = (PassiveSpellBase)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name condition");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index condition on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.condition);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_enablePassiveSpell(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellBase obj = (PassiveSpellBase)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name enablePassiveSpell");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index enablePassiveSpell on a nil value");
            }
        }

        // Setters get the object at index 1, the key at 2 and the new value at 3, which is why the
        // value is read from index 3.
        obj.enablePassiveSpell = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_condition(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellBase obj = (PassiveSpellBase)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name condition");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index condition on a nil value");
            }
        }

        obj.condition = (PassiveSpellConditionBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(PassiveSpellConditionBase));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int MulOnApply(IntPtr L) {
        // Only self is expected, so scripts call it with colon syntax, for example
        // spell:MulOnApply(), and any extra argument fails the count check.
        LuaScriptMgr.CheckArgsCount(L, 1);
        PassiveSpellBase obj = (PassiveSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PassiveSpellBase");
        obj.MulOnApply();
        return 0;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int MulOnUnApply(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        PassiveSpellBase obj = (PassiveSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PassiveSpellBase");
        obj.MulOnUnApply();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Operands that are not a UnityEngine.Object become null through as. The comparison then
        // uses UnityEngine.Object's == operator rather than plain reference equality, and the
        // result goes back to Lua as a boolean.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
