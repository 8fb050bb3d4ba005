/*
 * Exposes the PropertyEffectQueue component to Lua, with MonoBehaviour as its base type: the
 * transforms and prefab the floating power-change labels use, and the calls that queue a change
 * and reset the queue.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PropertyEffectQueueWrap
{
	static Type classType = typeof(PropertyEffectQueue);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Reset", Reset),
			new LuaMethod("AddPowerChange", AddPowerChange),
			new LuaMethod("New", _CreatePropertyEffectQueue),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("commonBronTransform", get_commonBronTransform, set_commonBronTransform),
			new LuaField("powerObject", get_powerObject, set_powerObject),
			new LuaField("bornPositions", get_bornPositions, set_bornPositions),
		};

		// MonoBehaviour as the base type lets Lua lookups of members not listed here fall back to
		// the inherited component members.
		LuaScriptMgr.RegisterLib(L, "PropertyEffectQueue", typeof(PropertyEffectQueue), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePropertyEffectQueue(IntPtr L)
	{
		// The component cannot be built from Lua with New; scripts reach existing instances
		// instead.
		LuaDLL.luaL_error(L, "PropertyEffectQueue class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_commonBronTransform(IntPtr L)
	{
		// In a field getter the object being indexed is at stack index 1.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// The error text tells a Lua table without this member apart from a nil or other value
			// being indexed.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name commonBronTransform");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index commonBronTransform on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.commonBronTransform);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_powerObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name powerObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index powerObject on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.powerObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bornPositions(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bornPositions");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bornPositions on a nil value");
			}
		}

		// Pushed as an array, so Lua receives the whole Transform array and not a single object.
		LuaScriptMgr.PushArray(L, obj.bornPositions);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_commonBronTransform(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name commonBronTransform");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index commonBronTransform on a nil value");
			}
		}

		// In a field setter the stack holds the object, the field name and the new value, so the
		// value is read from index 3.
		obj.commonBronTransform = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_powerObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name powerObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index powerObject on a nil value");
			}
		}

		obj.powerObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bornPositions(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bornPositions");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bornPositions on a nil value");
			}
		}

		// Reads a Lua array of Transforms from index 3 and replaces the whole array.
		obj.bornPositions = LuaScriptMgr.GetArrayObject<Transform>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The type name is passed so that an error can name PropertyEffectQueue when the self
		// argument is not a live component of that type.
		PropertyEffectQueue obj = (PropertyEffectQueue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PropertyEffectQueue");
		// The second Lua argument is read as a boolean and passed straight to Reset.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.Reset(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddPowerChange(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PropertyEffectQueue obj = (PropertyEffectQueue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PropertyEffectQueue");
		// The Lua number is narrowed to float before it is queued as a power change.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.AddPowerChange(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both sides are read as Unity objects, so the comparison uses Unity's equality, where a
		// destroyed object equals null. Any value that is not a Unity object becomes null, so two
		// such values compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
