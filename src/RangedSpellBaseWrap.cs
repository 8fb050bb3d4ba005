/*
 * Exposes the fields of RangedSpellBase, the base of the missile spells, to Lua, with
 * NormalSpellBase as its base type: the hit sound, the missile speed, the vibration and the
 * shoot and target points.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Static bridge whose Register call installs the methods and field accessors below under the Lua
/// name RangedSpellBase.
/// </summary>
public class RangedSpellBaseWrap
{
	/// <summary>
	/// Cached Type that GetClassType pushes to Lua.
	/// </summary>
	static Type classType = typeof(RangedSpellBase);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateRangedSpellBase),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Lua reaches each field by these strings, so renaming a string changes the Lua-visible
		// member name. Each entry pairs a getter with a setter.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("hitSoundId", get_hitSoundId, set_hitSoundId),
			new LuaField("missileSpeed", get_missileSpeed, set_missileSpeed),
			new LuaField("vibrationName", get_vibrationName, set_vibrationName),
			new LuaField("shootPoint", get_shootPoint, set_shootPoint),
			new LuaField("targetPoint", get_targetPoint, set_targetPoint),
			new LuaField("shootPointMirror", get_shootPointMirror, set_shootPointMirror),
			new LuaField("destroyOnTrigger", get_destroyOnTrigger, set_destroyOnTrigger),
		};

		// The NormalSpellBase type is passed as the base type of the registered class.
		LuaScriptMgr.RegisterLib(L, "RangedSpellBase", typeof(RangedSpellBase), regs, fields, typeof(NormalSpellBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateRangedSpellBase(IntPtr L)
	{
		// luaL_error raises a Lua error, so Lua code cannot construct a RangedSpellBase. The
		// return statement only satisfies the signature.
		LuaDLL.luaL_error(L, "RangedSpellBase class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// The return value is the number of results left on the Lua stack; here that is one.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hitSoundId(IntPtr L)
	{
		// Stack index 1 holds the value being indexed.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		// A null object leads to one of two errors: an unknown-member error if index 1 is a table,
		// otherwise an error about indexing nil. luaL_error raises a Lua error, so the read below
		// is not reached with null.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hitSoundId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hitSoundId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.hitSoundId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_missileSpeed(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name missileSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index missileSpeed on a nil value");
			}
		}

		// Pushed to Lua as a number.
		LuaScriptMgr.Push(L, obj.missileSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vibrationName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name vibrationName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index vibrationName on a nil value");
			}
		}

		// Pushed to Lua as a string.
		LuaScriptMgr.Push(L, obj.vibrationName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shootPoint(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shootPoint");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shootPoint on a nil value");
			}
		}

		// shootPoint is a string field, so Lua receives a string.
		LuaScriptMgr.Push(L, obj.shootPoint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_targetPoint(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name targetPoint");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index targetPoint on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.targetPoint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shootPointMirror(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shootPointMirror");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shootPointMirror on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.shootPointMirror);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_destroyOnTrigger(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name destroyOnTrigger");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index destroyOnTrigger on a nil value");
			}
		}

		// Pushed to Lua as a boolean.
		LuaScriptMgr.Push(L, obj.destroyOnTrigger);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hitSoundId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hitSoundId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hitSoundId on a nil value");
			}
		}

		// Setters read the new value from stack index 3, after the object at 1 and the key at 2,
		// and never read the key. The int cast truncates, so 3.7 from Lua becomes 3.
		obj.hitSoundId = (int)LuaScriptMgr.GetNumber(L, 3);
		// Setters push nothing, so they return zero results.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_missileSpeed(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name missileSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index missileSpeed on a nil value");
			}
		}

		// The Lua number is narrowed to float.
		obj.missileSpeed = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_vibrationName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name vibrationName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index vibrationName on a nil value");
			}
		}

		obj.vibrationName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shootPoint(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shootPoint");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shootPoint on a nil value");
			}
		}

		// Lua assigns shootPoint as a string, matching the getter.
		obj.shootPoint = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_targetPoint(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name targetPoint");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index targetPoint on a nil value");
			}
		}

		obj.targetPoint = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shootPointMirror(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shootPointMirror");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shootPointMirror on a nil value");
			}
		}

		obj.shootPointMirror = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_destroyOnTrigger(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RangedSpellBase obj = (RangedSpellBase)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name destroyOnTrigger");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index destroyOnTrigger on a nil value");
			}
		}

		// GetBoolean reads the value at index 3.
		obj.destroyOnTrigger = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Exactly two operands are expected.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast gives null for values that are not UnityEngine.Object, so two such values
		// compare equal. Unity's == also treats a destroyed object as equal to null.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
