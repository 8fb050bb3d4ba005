/*
 * Exposes the plain C# class PassiveSpellFilterEntry to Lua, registered with object as its base
 * type. Unlike the MonoBehaviour wrappers, it has a working New and no __eq entry. Scripts can
 * create an entry with New() and then read or assign its three fields: the integer entry and the
 * two MultiLevelPassiveSpell references passiveSpell and savedPassiveSpell. All accessors unwrap
 * the entry from stack index 1 and raise a Lua error when it is absent, while setters take the new
 * value from index 3.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PassiveSpellFilterEntryWrap
{
    public PassiveSpellFilterEntryWrap() {
    }    
    private static Type classType = typeof(PassiveSpellFilterEntry);

    public static void Register(IntPtr L) {
        LuaMethod[] regs = new LuaMethod[]
    {
        new LuaMethod("New", _CreatePassiveSpellFilterEntry),
        new LuaMethod("GetClassType", GetClassType),
    };

        // All three fields have both a getter and a setter, so scripts may overwrite any of them.
        LuaField[] fields = new LuaField[]
    {
        new LuaField("entry", get_entry, set_entry),
        new LuaField("passiveSpell", get_passiveSpell, set_passiveSpell),
        new LuaField("savedPassiveSpell", get_savedPassiveSpell, set_savedPassiveSpell),
    };

        LuaScriptMgr.RegisterLib(L, "PassiveSpellFilterEntry", typeof(PassiveSpellFilterEntry), regs, fields, typeof(object));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreatePassiveSpellFilterEntry(IntPtr L) {
        // lua_gettop gives the number of arguments, and only a call with none builds an entry. So
        // PassiveSpellFilterEntry.New() returns one new object, while
        // PassiveSpellFilterEntry.New(1) raises the invalid-arguments error.
        int count = LuaDLL.lua_gettop(L);

        if (count == 0) {
            PassiveSpellFilterEntry obj = new PassiveSpellFilterEntry();
            // PushObject hands the new instance to Lua, and 1 is returned because exactly one
            // value was pushed.
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }
        else {
            LuaDLL.luaL_error(L, "invalid arguments to method: PassiveSpellFilterEntry.New");
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_entry(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        // The cast throws InvalidCastException if index 1 wraps some other .NET type, before the
        // null check runs.
        PassiveSpellFilterEntry obj = (PassiveSpellFilterEntry)o;

        // A null here means index 1 did not hold an entry. A table there is reported as an unknown
        // member, anything else as indexing nil.
        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name entry");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index entry on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.entry);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_passiveSpell(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilterEntry obj = (PassiveSpellFilterEntry)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name passiveSpell");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index passiveSpell on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.passiveSpell);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_savedPassiveSpell(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilterEntry obj = (PassiveSpellFilterEntry)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name savedPassiveSpell");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index savedPassiveSpell on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.savedPassiveSpell);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_entry(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilterEntry obj = (PassiveSpellFilterEntry)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name entry");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index entry on a nil value");
            }
        }

        // Lua numbers arrive as double and the cast drops the fraction toward zero, so 2.7 stores
        // 2 and -2.7 stores -2.
        obj.entry = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_passiveSpell(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilterEntry obj = (PassiveSpellFilterEntry)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name passiveSpell");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index passiveSpell on a nil value");
            }
        }

        // The value at index 3 is converted to MultiLevelPassiveSpell through GetUnityObject, the
        // same path the PassiveSpellBase condition setter uses.
        obj.passiveSpell = (MultiLevelPassiveSpell)LuaScriptMgr.GetUnityObject(L, 3, typeof(MultiLevelPassiveSpell));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_savedPassiveSpell(IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        PassiveSpellFilterEntry obj = (PassiveSpellFilterEntry)o;

        if (obj == null) {
            LuaTypes t = LuaDLL.lua_type(L, 1);

            if (t == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name savedPassiveSpell");
            }
            else {
                LuaDLL.luaL_error(L, "attempt to index savedPassiveSpell on a nil value");
            }
        }

        // savedPassiveSpell is set independently of passiveSpell, and nothing here copies one into
        // the other.
        obj.savedPassiveSpell = (MultiLevelPassiveSpell)LuaScriptMgr.GetUnityObject(L, 3, typeof(MultiLevelPassiveSpell));
        return 0;
    }
}
