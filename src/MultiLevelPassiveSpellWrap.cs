/*
 * Exposes MultiLevelPassiveSpell to Lua, with PassiveSpellBase as its base type. Its one member is
 * level; setting it from Lua goes through the property, so the level is kept at 1 or more and the
 * spell formulas see the new value.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Lua glue for MultiLevelPassiveSpell; each static function follows the LuaCSFunction shape,
/// reading its arguments from the Lua stack and returning the number of values it pushed.
/// </summary>
public class MultiLevelPassiveSpellWrap
{
	static Type classType = typeof(MultiLevelPassiveSpell);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateMultiLevelPassiveSpell),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("level", get_level, set_level),
		};

		LuaScriptMgr.RegisterLib(L, "MultiLevelPassiveSpell", typeof(MultiLevelPassiveSpell), regs, fields, typeof(PassiveSpellBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateMultiLevelPassiveSpell(IntPtr L)
	{
		// Lua code cannot construct this type; calling New raises a Lua error instead of returning
		// an object.
		LuaDLL.luaL_error(L, "MultiLevelPassiveSpell class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_level(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MultiLevelPassiveSpell obj = (MultiLevelPassiveSpell)o;

		// A null object means slot 1 held no bound spell: a table gets the unknown-member error,
		// any other value the nil-index error.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name level");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index level on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.level);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_level(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MultiLevelPassiveSpell obj = (MultiLevelPassiveSpell)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name level");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index level on a nil value");
			}
		}

		// Slot 1 holds the object and slot 3 the assigned value; the int cast truncates toward
		// zero, so 2.9 sets level 2.
		obj.level = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Each argument is taken with as UnityEngine.Object, so a value of any other type becomes
		// null before Unity's == compares them.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
